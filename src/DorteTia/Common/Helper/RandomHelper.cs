/*
 * One shared Random, seeded at type initialization, serves every caller of Zufall.
 */
using System;

namespace Dortetia.Common.Helper
{
    public static class RandomHelper
    {
        static readonly Random _rand;

        static RandomHelper()
        {
            _rand = new Random();
            _rand.Next();
        }

        #region Method: Zufall

        /// <summary>
        /// Returns a value from 0 to maxValue - 1. A maxValue of 0 returns 0.
        /// </summary>
        public static int Zufall(int maxValue)
        {
            return _rand.Next(maxValue);
        }

        #endregion Method: Zufall
    }
}
