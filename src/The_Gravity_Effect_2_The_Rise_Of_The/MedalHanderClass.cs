/*
 * Tracks, for each level, three medal thresholds, which medals have been collected, the best
 * result and the most recent result. Add appends one entry to each of the four lists, which keeps
 * Pb and LastTimeRun index-aligned; the Check methods write LastTimeRun at the index they found in
 * Pb. CheckMedals treats a lower result as better, while CheckGameMedals and
 * CheckMedalsLongestTime treat a higher result as better. Every lookup compares names
 * case-insensitively, and a stored result of 0 means nothing has been recorded yet.
 */
using System;
using System.Collections.Generic;


namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class MedalHanderClass
    {
        /// <summary>
        /// Thresholds per level, read as Times[0] to Times[2]; index 0 is the first medal GotMedal
        /// checks.
        /// </summary>
        private List<MedalStruc> Medals = new List<MedalStruc>();
        public List<CollectMedalsStruc> CollectedMedals = new List<CollectMedalsStruc>();
        public List<PersonalBestTimeClass> Pb = new List<PersonalBestTimeClass>();
        private List<PersonalBestTimeClass> LastTimeRun = new List<PersonalBestTimeClass>();

        /// <summary>
        /// Adds a level with its thresholds, no collected medals, and zero best and last results;
        /// calling it twice with one name creates duplicate entries in all four lists.
        /// </summary>
        public void Add(string LevelName, float gold, float silver, float bronds)
        {
            Medals.Add(new MedalStruc(LevelName, gold, silver, bronds));
            CollectedMedals.Add(new CollectMedalsStruc(LevelName, false, false , false));
            Pb.Add(new PersonalBestTimeClass(LevelName, 0f));
            LastTimeRun.Add(new PersonalBestTimeClass(LevelName, 0f));
        }

        /// <summary>
        /// Returns zeros for an unknown level. With duplicate names the last match wins, because
        /// the loop does not stop at the first one.
        /// </summary>
        public float[] GetTimes(string levelname)
        {
            float[] outputtimes = new float[3];
            foreach (MedalStruc M in Medals)
            {
                if (M.Name.ToLower() == levelname.ToLower())
                {
                    outputtimes[0] = M.Times[0];
                    outputtimes[1] = M.Times[1];
                    outputtimes[2] = M.Times[2];
                }
            }
            return outputtimes;
        }

        /// <summary>
        /// Names come out in the order Add was called.
        /// </summary>
        public Queue<string> GetNames()
        {
            Queue<string> output = new Queue<string>();
            foreach (MedalStruc M in Medals)
            {
                output.Enqueue(M.Name);
            }
 
            return output;
        }

        /// <summary>
        /// Returns the lowest medal index newly earned by this time, or -1 if none. For thresholds
        /// {30000, 45000, 60000} and time 40000, medals 1 and 2 are marked collected, and 1 is
        /// returned if it was not already held.
        /// </summary>
        public int CheckMedals(string levelname, float time)
        {
            int output = -1;
            foreach (MedalStruc m in Medals)
            {
                if (levelname.ToLower() == m.Name.ToLower())
                {
                    for (int i = 0; i < CollectedMedals.Count; i++)
                    {
                        if (CollectedMedals[i].Name.ToLower() == levelname.ToLower())
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                // A time equal to the threshold still earns the medal.
                                if (time <= m.Times[j]) 
                                {
                                    // The output == -1 test keeps the first, lowest index, while
                                    // later medals are still marked as collected.
                                    if (!CollectedMedals[i].Medals[j] && output == -1)
                                    {
                                        output = j;
                                    } 
                                    CollectedMedals[i].Medals[j] = true;
                                }
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < Pb.Count; i++)
                    {
                        if (Pb[i].Name.ToLower() == levelname.ToLower())
                        {
                            PersonalBestTimeClass inputtime = new PersonalBestTimeClass(levelname , time);
                            // A stored 0 means no best yet, so the first run is always kept; after
                            // that, only a strictly lower time replaces it.
                            if (Pb[i].LvlTime == 0)
                            {
                                Pb[i] = inputtime;
                            }
                            else if (Pb[i].LvlTime > time)
                            {
                                Pb[i] = inputtime;
                            }
                            // The last run is recorded whether or not it beat the best.
                            LastTimeRun[i] = inputtime;
                            break;
                        }
                    }
                    // Only the first medal entry with a matching name is processed.
                    break;
                }
            }
            return output;
        }

        /// <summary>
        /// Score rules: a medal is earned when the score reaches its threshold, and the best is
        /// replaced only by a strictly higher score. Nothing reports which medals were newly
        /// earned.
        /// </summary>
        public void CheckGameMedals(string levelname, float score)
        {
            foreach (MedalStruc m in Medals)
            {
                if (levelname.ToLower() == m.Name.ToLower())
                {
                    for (int i = 0; i < CollectedMedals.Count; i++)
                    {
                        if (CollectedMedals[i].Name.ToLower() == levelname.ToLower())
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                if (score >= m.Times[j])
                                {
                                    CollectedMedals[i].Medals[j] = true;
                                }
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < Pb.Count; i++)
                    {
                        if (Pb[i].Name.ToLower() == levelname.ToLower())
                        {
                            PersonalBestTimeClass inputtime = new PersonalBestTimeClass(levelname, score);
                            if (Pb[i].LvlTime == 0)
                            {
                                Pb[i] = inputtime;
                            }
                            else if (Pb[i].LvlTime < score)
                            {
                                Pb[i] = inputtime;
                            }
                            LastTimeRun[i] = inputtime;
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Uses the same higher-is-better rules as CheckGameMedals for both medals and the best
        /// result.
        /// </summary>
        public void CheckMedalsLongestTime(string levelname, float score)
        {
            foreach (MedalStruc m in Medals)
            {
                if (levelname.ToLower() == m.Name.ToLower())
                {
                    for (int i = 0; i < CollectedMedals.Count; i++)
                    {
                        if (CollectedMedals[i].Name.ToLower() == levelname.ToLower())
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                if (score >= m.Times[j])
                                {
                                    CollectedMedals[i].Medals[j] = true;
                                }
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < Pb.Count; i++)
                    {
                        if (Pb[i].Name.ToLower() == levelname.ToLower())
                        {
                            PersonalBestTimeClass inputtime = new PersonalBestTimeClass(levelname, score);
                            if (Pb[i].LvlTime == 0)
                            {
                                Pb[i] = inputtime;
                            }
                            else if (Pb[i].LvlTime < score)
                            {
                                Pb[i] = inputtime;
                            }
                            LastTimeRun[i] = inputtime;
                            break;
                        }
                    }
                    break;
                }
            }
 
        }

        /// <summary>
        /// Returns the lowest collected medal index of the first matching level that holds any
        /// medal, or 4 when none does. A matching entry with nothing collected lets the scan
        /// continue.
        /// </summary>
        public byte GotMedal(string levelname)
        {
            foreach (CollectMedalsStruc collected in CollectedMedals)
            {
                if (collected.Name.ToLower() == levelname.ToLower())
                {
                    for (byte i = 0; i < 3; i++)
                    {
                        if (collected.Medals[i])
                        {
                            return i;
                        }
                    }
                }
            }
            return 4;
        }

        public string GetPb(string levelname)
        {
            foreach (PersonalBestTimeClass best in Pb)
            {
                if (best.Name.ToLower() == levelname.ToLower())
                {
                    // The stored value is treated as milliseconds, truncated to int and passed to
                    // BelreRo.Timespan_To_String; an unknown level gets the fixed "00:00:000".
                    return BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)best.LvlTime));
                }
            }
            return "00:00:000";
        }

        public int GetPbGame(string levelname)
        {
            foreach (PersonalBestTimeClass best in Pb)
            {
                if (best.Name.ToLower() == levelname.ToLower())
                {
                    // Returns the stored best truncated to int, or 0 for an unknown level.
                    return ((int)best.LvlTime);
                }
            }
            return 0;
        }

        public TimeSpan GetPbTime(string levelname)
        {
            foreach (PersonalBestTimeClass best in Pb)
            {
                if (best.Name.ToLower() == levelname.ToLower())
                {
                    // Same millisecond conversion as GetPb; returns TimeSpan.Zero when the name is
                    // not found.
                    return new TimeSpan(0, 0, 0, 0, (int)best.LvlTime);
                }
            }
            return TimeSpan.Zero;
        }

        public string GetLastAttempt(string levelname)
        {
            foreach (PersonalBestTimeClass attempt in LastTimeRun)
            {
                if (attempt.Name.ToLower() == levelname.ToLower())
                {
                    // Same conversion as GetPb, but from the most recent run whether or not it was
                    // the best.
                    return BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)attempt.LvlTime));
                }
            }
            return "00:00:000";
        }

        public int GetLastAttemptGame(string levelname)
        {
            foreach (PersonalBestTimeClass attempt in LastTimeRun)
            {
                if (attempt.Name.ToLower() == levelname.ToLower())
                {
                    // Returns the raw last result truncated to int; 0 when the level is unknown.
                    return ((int)attempt.LvlTime);
                }
            }
            return 0;
        }
    }
}
