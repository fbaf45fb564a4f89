/*
 * Records, per level name, which of that level's tokens are collected, and reports counts per
 * level, in total, and as collected fractions for three fixed tiers of level names. Add creates a
 * level's entry with every flag false; SetTokens later copies collected state into it, and the
 * query methods only read. Levels are found by a linear scan of Tokens: most lookups use exact,
 * case-sensitive names and stop at the first match, while SetTokens compares lowercased names and
 * updates every match.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public struct TokenStruc
    {
        public string Name;
        /// <summary>
        /// Struct copies share this list, so writes through any copy, as in SetTokens, reach the
        /// stored entry.
        /// </summary>
        public List<bool> Collected;

        /// <summary>
        /// Starts with numberoftokens false flags; zero or a negative count gives an empty list.
        /// </summary>
        public TokenStruc(string lvlname, int numberoftokens)
        {
            Collected = new List<bool>();
            Name = lvlname;
            for (int i = 0; i < numberoftokens; i++)
            {
                Collected.Add(false);
            }
        }
    }
    public class TokenClassHand
    {
        public List<TokenStruc> Tokens = new List<TokenStruc>();
        /// <summary>
        /// These tier lists are read only by GetPerCompleate, and token names must match them
        /// exactly, case included.
        /// </summary>
        private List<string> normallevels = new List<string>();
        private List<string> crazylevels = new List<string>();
        private List<string> unhingedlevels = new List<string>();

        public TokenClassHand()
        {
            normallevels.Add("beginning");
            normallevels.Add("branch off");
            normallevels.Add("dont get burnt");
            normallevels.Add("darkness");
            normallevels.Add("hello world");
            normallevels.Add("hill climb");
            normallevels.Add("loop the loop");
            normallevels.Add("now thats a drop!");
            normallevels.Add("ride the plank");
            normallevels.Add("skating ring");
            normallevels.Add("stepping stones");
            normallevels.Add("the hot planet");

            crazylevels.Add("crusher");
            crazylevels.Add("dominoes");
            crazylevels.Add("enigmatic");
            crazylevels.Add("hammer");
            crazylevels.Add("icy conundrum");
            crazylevels.Add("props");
            crazylevels.Add("slipery slope");
            crazylevels.Add("the planet of choice");
            crazylevels.Add("which way is best");
            crazylevels.Add("skipping stones");
            crazylevels.Add("speed bumps");

            unhingedlevels.Add("drain pipes");
            unhingedlevels.Add("free wheel");
            unhingedlevels.Add("high rollers");
            unhingedlevels.Add("lava world");
            unhingedlevels.Add("now thats weird");
            unhingedlevels.Add("platformer");
            unhingedlevels.Add("swings");
            unhingedlevels.Add("this is hard");
            unhingedlevels.Add("ascend");
        }

        /// <summary>
        /// Duplicate names are not rejected; the per-level lookups then see only the first entry,
        /// while SetTokens updates all of them.
        /// </summary>
        public void Add(string lvlname, int numberoftokens)
        {
            Tokens.Add(new TokenStruc(lvlname, numberoftokens));
        }
        /// <summary>
        /// Gets the number of collected tokens in all levels.
        /// </summary>
        public int GetNumberOfCollectedTokens()
        {
            int count = 0;
            // Duplicate entries for a level are each counted.
            foreach (TokenStruc tok in Tokens)
            {
                foreach (bool collected in tok.Collected)
                {
                    if (collected)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns each tier's collected fraction in X, Y and Z, with W always 0; e.g. normal
        /// levels holding 3 and 2 tokens with 2 and 1 collected give X = 3 / 5 = 0.6.
        /// </summary>
        public Vector4 GetPerCompleate()
        {
            int Normcount = 0;
            int Normtotal = 0;
            int crazycount = 0;
            int crazytotal = 0;
            int unhingedcount = 0;
            int unhingedtotal = 0;

            bool FoundTier;

            // Each entry counts in at most one tier: FoundTier skips the later lists once a match
            // is found, and a name in no list counts nowhere.
            foreach (TokenStruc tok in Tokens)
            {
                FoundTier = false;

                for (int i = 0; i < normallevels.Count; i++)
                {
                    if (tok.Name == normallevels[i])
                    {
                        foreach (bool collected in tok.Collected)
                        {
                            if (collected)
                            {
                                Normcount++;
                            }
                            Normtotal++;
                        }
                        FoundTier = true;
                    }
                }
                if (!FoundTier)
                {
                    for (int i = 0; i < crazylevels.Count; i++)
                    {
                        if (tok.Name == crazylevels[i])
                        {
                            foreach (bool collected in tok.Collected)
                            {
                                if (collected)
                                {
                                    crazycount++;
                                }
                                crazytotal++;
                            }
                            FoundTier = true;
                        }
                    }
                }
                if (!FoundTier)
                {
                    for (int i = 0; i < unhingedlevels.Count; i++)
                    {
                        if (tok.Name == unhingedlevels[i])
                        {
                            foreach (bool collected in tok.Collected)
                            {
                                if (collected)
                                {
                                    unhingedcount++;
                                }
                                unhingedtotal++;
                            }
                            FoundTier = true;
                        }
                    }
                }
            }
            // Float division: a tier with no matching tokens gives 0f / 0, which is NaN rather
            // than an exception.
            return new Vector4((float)Normcount / Normtotal, (float)crazycount / crazytotal, (float)unhingedcount / unhingedtotal, 0);
        }
        /// <summary>
        /// Gets the number of collected tokens for a level.
        /// </summary>
        public int GetNumberOfCollectedTokens(string LevelName)
        {
            // Returns 0 both when no entry has this name and when none of its tokens are
            // collected.
            int count = 0;
            foreach (TokenStruc tok in Tokens)
            {
                if (tok.Name == LevelName)
                {
                    foreach (bool collected in tok.Collected)
                    {
                        if (collected)
                        {
                            count++;
                        }
                    }
                    break;
                }
            }
            return count;
        }
        /// <summary>
        /// Gets the total number of tokens for a level.
        /// </summary>
        public int GetNumberOfTokens(string LevelName)
        {
            // Ends equal to the first matching entry's Collected.Count, or 0 when the name is
            // missing.
            int count = 0;
            foreach (TokenStruc tok in Tokens)
            {
                if (tok.Name == LevelName)
                {
                    foreach (bool collected in tok.Collected)
                    {
                        count++;
                    }
                    break;
                }
            }
            return count;
        }
        /// <summary>
        /// Gets the total number of tokens for all levels.
        /// </summary>
        public int GetNumberOfTokens()
        {
            int count = 0;
            foreach (TokenStruc tok in Tokens)
            {
                // Includes duplicate entries, unlike the per-level lookups.
                count += tok.Collected.Count;
            }
            return count;
        }
        /// <summary>
        /// Gets all tokens for a level.
        /// </summary>
        public bool[] GetTokensForLevel(string LevelName)
        {
            foreach (TokenStruc tok in Tokens)
            {
                if (tok.Name == LevelName)
                {
                    // A new array is returned, so changing it does not alter the stored flags;
                    // when no entry matches, the method returns null rather than an empty array.
                    bool[] Toks = new bool[tok.Collected.Count];
                    int c = 0;
                    foreach (bool collected in tok.Collected)
                    {
                        Toks[c] = collected;
                        c++;
                    }
                    return Toks;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies InTokens[n].Collected into each matching entry by position; InTokens needs at
        /// least as many elements as the level has tokens, extra elements are ignored, and an
        /// unknown name changes nothing.
        /// </summary>
        public void SetTokens(string LevelName, TokenClass[] InTokens)
        {
            for (int i = 0; i < Tokens.Count; i++)
            {
                // Unlike the other lookups, this match ignores case.
                if (Tokens[i].Name.ToLower() == LevelName.ToLower())
                {
                    for (int n = 0; n < Tokens[i].Collected.Count; n++)
                    {
                        // Tokens[i] yields a struct copy, but it shares the Collected list with
                        // the stored entry, so this assignment updates the stored flags.
                        Tokens[i].Collected[n] = InTokens[n].Collected;
                    }
                }
            }
        }
    }
}
