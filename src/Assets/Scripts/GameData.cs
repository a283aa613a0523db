/*
 * Persists best results and running counters in PlayerPrefs under the key constants below. Each
 * getter reads the stored int, which is 0 for a key never written. The Set methods only raise a
 * best value, and the Add methods read a counter, add one and write it back. Save calls
 * PlayerPrefs.Save to write them out.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public static class GameData
    {
        public const string MAX_SCORE = "MAX_SCORE";
        public const string MAX_WAVES = "MAX_WAVES";
        public const string SCIENTIFIC_DATA = "SCIENTIFIC_DATA";
        public const string ASTEROIDS_DESTROYED = "ASTEROIDS_DESTROYED";
        public const string ENEMIES_DESTROYED = "ENEMIES_DESTROYED";

        public static int HighScore
        {
            get
            {
                return PlayerPrefs.GetInt(MAX_SCORE);
            }
        }

        public static int TopWaves
        {
            get
            {
                return PlayerPrefs.GetInt(MAX_WAVES);
            }
        }

        public static int AsteroidsDestroyed
        {
            get
            {
                return PlayerPrefs.GetInt(ASTEROIDS_DESTROYED);
            }
        }

        public static int ScientificData
        {
            get
            {
                return PlayerPrefs.GetInt(SCIENTIFIC_DATA);
            }
        }

        public static int EnemyData
        {
            get
            {
                return PlayerPrefs.GetInt(ENEMIES_DESTROYED);
            }
        }

        /// <summary>
        /// Writes only when the score beats the stored one, so a lower result never replaces the
        /// record; SetTopWaves follows the same rule.
        /// </summary>
        public static void SetHighScore(int score)
        {
            if (score > HighScore)
            {
                PlayerPrefs.SetInt(MAX_SCORE, score);
            }
        }

        public static void SetTopWaves(int topWaves)
        {
            if (topWaves > TopWaves)
            {
                PlayerPrefs.SetInt(MAX_WAVES, topWaves);
            }
        }

        public static void AddAsteroidDestroyed()
        {
            PlayerPrefs.SetInt(ASTEROIDS_DESTROYED, AsteroidsDestroyed + 1);
        }

        public static void AddScientificData()
        {
            PlayerPrefs.SetInt(SCIENTIFIC_DATA, ScientificData + 1);
        }

        public static void AddEnemyData()
        {
            PlayerPrefs.SetInt(ENEMIES_DESTROYED, EnemyData + 1);
        }

        /// <summary>
        /// Zeroes only the two best values; the asteroid, scientific-data and enemy counters are
        /// left as they are.
        /// </summary>
        public static void ResetScore()
        {
            PlayerPrefs.SetInt(MAX_SCORE, 0);
            PlayerPrefs.SetInt(MAX_WAVES, 0);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
