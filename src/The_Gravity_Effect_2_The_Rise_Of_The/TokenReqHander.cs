/*
 * Holds how many collected tokens each level needs and answers whether a level can be played;
 * names match case-insensitively, and only the first entry for a name counts.
 */
using System;
using System.Collections.Generic;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public struct TokenReq
    {
        public int TokensReq;
        public string Level;

        public TokenReq(int intokens , string inlevel)
        {
            TokensReq = intokens;
            Level = inlevel;
        }
    }

    public class TokenReqHander
    {
        public List<TokenReq> TokensReq = new List<TokenReq>();

        public void  Add(string name, int tokens)
        {
            TokensReq.Add(new TokenReq(tokens, name));
        }

        /// <summary>
        /// A level with no entry is always playable. Otherwise the collected count must be at least
        /// the requirement, so 5 required passes with exactly 5 collected.
        /// </summary>
        public bool CanPlayLevel(string testlevel, int collectedtokens)
        {
            foreach (TokenReq t in TokensReq)
            {
                if (t.Level.ToLower() == testlevel.ToLower())
                {
                    if (t.TokensReq <= collectedtokens)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns 0 for a level that has no entry, the same as a level needing no tokens.
        /// </summary>
        public int TokenRequriedToPlayLevel(string testlevel)
        {
            foreach (TokenReq t in TokensReq)
            {
                if (t.Level.ToLower() == testlevel.ToLower())
                {
                    return t.TokensReq;
                }
            }
            return 0;
        }
    }
}
