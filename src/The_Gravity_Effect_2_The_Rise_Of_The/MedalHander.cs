/*
 * Holds per-level records as structs, each tagged with a level name: three boolean medal flags,
 * one float best time, and three float times stored at indexes 0, 1 and 2 in the order goldtime,
 * silvertime, brondstime.
 */
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public struct CollectMedalsStruc
    {
        public string Name;
        /// <summary>
        /// Copies of the struct share this array, so setting a flag through one copy shows in all.
        /// </summary>
        public bool[] Medals;

        public CollectMedalsStruc(string name, bool M1, bool M2, bool M3)
        {
            Name = name;
            Medals = new bool[3];
            Medals[0] = M1;
            Medals[1] = M2;
            Medals[2] = M3;
        }
    }
    public struct PersonalBestTimeClass
    {
        public string Name;
        public float LvlTime;

        public PersonalBestTimeClass(string lvlname, float lvltime)
        {
            Name = lvlname;
            LvlTime = lvltime;
        }
    }
    public struct MedalStruc
    {
        public float[] Times;
        public string Name;

        public MedalStruc(string LvlName, float goldtime, float silvertime, float brondstime)
        {
            Times = new float[3];
            Times[0] = goldtime;
            Times[1] = silvertime;
            Times[2] = brondstime;
            Name = LvlName;
        }
    }
}
