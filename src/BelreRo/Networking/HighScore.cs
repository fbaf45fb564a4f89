/*
 * Plain data holders for scores: a HighScore record with a name, a value, a date, a key and two
 * flags, a subclass that also names a level, and a per-level collection with a cap on its size and
 * a sort order.
 */
using System;
using Microsoft.Xna.Framework.Net;
using System.Collections.Generic;

namespace BelreRo.Networking
{
    public class HighScore
    {
        public string Name = ""; //name
        public double Score = new double(); //score
        public bool Share = new bool(); //share my score
        public DateTime Date = new DateTime(); //the date 
        public string PrimaryKey = "";
        public bool DeleteScore = new bool();
        public bool New;

        public HighScore()
        {

        }
    }

    /// <summary>
    /// score on level 
    /// </summary>
    public class HighScoreLevel:HighScore
    {
        public string Level;

        public HighScoreLevel()
        {
        }
    }

    public class LevelScoreCollection
    {
        public int MaxNumberOfScores;
        public List<HighScore> Scores; //list of scores 
        public Sort_By_Category SortBy = Sort_By_Category.Score_Descending;
        public bool AllowMoreThanOneScorePerUser;

        public LevelScoreCollection()
        {
            MaxNumberOfScores = 50;
            Scores = new List<HighScore>();
            // This overrides the field initializer's Score_Descending, so a new collection sorts
            // ascending unless SortBy is set afterwards.
            SortBy = Sort_By_Category.Score_Ascending;
        }
    }
}
