namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Held by Game1.Tutorials and built in a field initializer, before any content exists. The
    /// tutorial steps are run by Game1 (_Showing_Tutorial, _Showing_Tutorial_Number).
    /// </summary>
    public class TutorialClass
    {
        public TutorialClass()
        {
        }
    }
}
