/*
 * An empty class with only a parameterless constructor.
 */
#region Using Statements
using System.Xml.Serialization;
#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The  
{
    class ScoreNetwork
    {
        public ScoreNetwork()
        {
        }
    }
}
