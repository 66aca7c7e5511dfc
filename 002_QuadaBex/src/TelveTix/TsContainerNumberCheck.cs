/*
 * Validates a container number string and returns an error message, or "" when the number passes
 * or is not checked. Check trims spaces, splits the number into one-character uppercase strings,
 * tests the letter and digit positions, and applies a weighted check-digit test only to
 * 11-character numbers. CheckChar holds the single character table, and IsAlpha and Weight read it
 * through its ref outputs.
 */
namespace TelveTix
{
    public static class TsContainerNumberCheck
    {
        /// <summary>
        /// Returns true for any character that is not a digit, because of CheckChar's final branch.
        /// </summary>
        private static bool IsAlpha(string theCharacter)
        {
            bool IsAlpha = false;
            bool IsNumeric = false;
            int Weight = 0;

            CheckChar(theCharacter, ref IsAlpha, ref IsNumeric, ref Weight);

            return IsAlpha;
        }

        /// <summary>
        /// Returns the check-digit weight of one character from CheckChar's table.
        /// </summary>
        private static int Weight(string theCharacter)
        {
            int Weight = 0;
            bool IsAlpha = false;
            bool IsNumeric = false;

            CheckChar(theCharacter, ref IsAlpha, ref IsNumeric, ref Weight);

            return Weight;
        }

        private static bool IsAlphaNumeric(string theCharacter)
        {
            bool IsAlpha = false;
            bool IsNumeric = false;
            int Weight = 0;

            CheckChar(theCharacter, ref IsAlpha, ref IsNumeric, ref Weight);

            return IsAlpha || IsNumeric;
        }

        /// <summary>
        /// Digits weigh their own value. Letters weigh 10 upward, skipping 11, 22 and 33: A=10,
        /// B=12, L=23, V=34, Z=38. Any string that is not 0–9 or A–Y, including "Z" and
        /// punctuation, falls to the final branch as a letter of weight 38.
        /// </summary>
        private static void CheckChar(string theCharacter, ref bool IsAlpha, ref bool IsNumeric, ref int Weight)
        {
            IsAlpha = false;
            IsNumeric = false;

            if (theCharacter == "0")
            {
                IsAlpha = false; Weight = 0;
            }
            else if (theCharacter == "1")
            {
                IsAlpha = false; Weight = 1;
            }
            else if (theCharacter == "2")
            {
                IsAlpha = false; Weight = 2;
            }
            else if (theCharacter == "3")
            {
                IsAlpha = false; Weight = 3;
            }
            else if (theCharacter == "4")
            {
                IsAlpha = false; Weight = 4;
            }
            else if (theCharacter == "5")
            {
                IsAlpha = false; Weight = 5;
            }
            else if (theCharacter == "6")
            {
                IsAlpha = false; Weight = 6;
            }
            else if (theCharacter == "7")
            {
                IsAlpha = false; Weight = 7;
            }
            else if (theCharacter == "8")
            {
                IsAlpha = false; Weight = 8;
            }
            else if (theCharacter == "9")
            {
                IsAlpha = false; Weight = 9;
            }
            else if (theCharacter == "A")
            {
                IsAlpha = true; Weight = 10;
            }
            else if (theCharacter == "B")
            {
                IsAlpha = true; Weight = 12;
            }
            else if (theCharacter == "C")
            {
                IsAlpha = true; Weight = 13;
            }
            else if (theCharacter == "D")
            {
                IsAlpha = true; Weight = 14;
            }
            else if (theCharacter == "E")
            {
                IsAlpha = true; Weight = 15;
            }
            else if (theCharacter == "F")
            {
                IsAlpha = true; Weight = 16;
            }
            else if (theCharacter == "G")
            {
                IsAlpha = true; Weight = 17;
            }
            else if (theCharacter == "H")
            {
                IsAlpha = true; Weight = 18;
            }
            else if (theCharacter == "I")
            {
                IsAlpha = true; Weight = 19;
            }
            else if (theCharacter == "J")
            {
                IsAlpha = true; Weight = 20;
            }
            else if (theCharacter == "K")
            {
                IsAlpha = true; Weight = 21;
            }
            else if (theCharacter == "L")
            {
                IsAlpha = true; Weight = 23;
            }
            else if (theCharacter == "M")
            {
                IsAlpha = true; Weight = 24;
            }
            else if (theCharacter == "N")
            {
                IsAlpha = true; Weight = 25;
            }
            else if (theCharacter == "O")
            {
                IsAlpha = true; Weight = 26;
            }
            else if (theCharacter == "P")
            {
                IsAlpha = true; Weight = 27;
            }
            else if (theCharacter == "Q")
            {
                IsAlpha = true; Weight = 28;
            }
            else if (theCharacter == "R")
            {
                IsAlpha = true; Weight = 29;
            }
            else if (theCharacter == "S")
            {
                IsAlpha = true; Weight = 30;
            }
            else if (theCharacter == "T")
            {
                IsAlpha = true; Weight = 31;
            }
            else if (theCharacter == "U")
            {
                IsAlpha = true; Weight = 32;
            }
            else if (theCharacter == "V")
            {
                IsAlpha = true; Weight = 34;
            }
            else if (theCharacter == "W")
            {
                IsAlpha = true; Weight = 35;
            }
            else if (theCharacter == "X")
            {
                IsAlpha = true; Weight = 36;
            }
            else if (theCharacter == "Y")
            {
                IsAlpha = true; Weight = 37;
            }
            // Z
            else
            {
                IsAlpha = true; Weight = 38;
            }
        }

        /// <summary>
        /// Returns "" for lengths outside 9–12 or when the letter/digit position test fails. Only
        /// length 11 gets the check-digit test, and other lengths that pass the position test get
        /// the format message. A null LoadID throws on Trim.
        /// </summary>
        public static string Check(string LoadID)
        {
            string ErrorMsg = "";

            // Remove any padding on the container number
            LoadID = LoadID.Trim(' ');

            if (LoadID.Length >= 9 && LoadID.Length <= 12)
            {
                // Split the string into its constituents
                string[] container = new string[LoadID.Length];
                // The 1-based loop fills container[0..n-1] with one uppercase character each, so
                // lowercase input weighs the same as uppercase.
                for (int i = 1; i <= LoadID.Length; i++)
                {
                    container[i - 1] = LoadID.Substring(i - 1, 1);
                    container[i - 1] = container[i - 1].ToUpper();
                }

                // Analyse the string
                if (IsAlpha(container[0]) && IsAlpha(container[1]) && TsPlatform.PlatformString.IsNumeric(container[6]) && TsPlatform.PlatformString.IsNumeric(container[7]))
                {
                    // Check the modulus
                    if (LoadID.Length == 11)
                    {
                        // Position i is weighted by 2 to the power i, covering the first ten
                        // characters; the eleventh is the check digit.
                        int[] pow = new int[] { 1, 2, 4, 8, 16, 32, 64, 128, 256, 512 };
                        long sum = 0;

                        // For "CSQU3054383" the sum is 13+60+112+256+48+0+320+512+768+4096 = 6185.
                        for (int i = 0; i <= 9; i++)
                        {
                            sum = sum + (Weight(container[i]) * pow[i]);
                        }

                        // Rounding to the nearest whole number can overshoot. For 6185, 6185/11 =
                        // 562.27 rounds to 562, so ret = 6185 − 6182 = 3, matching the final "3".
                        int divide = System.Convert.ToInt32(System.Math.Round(System.Convert.ToDouble(sum) / 11));
                        int ret = System.Convert.ToInt32(sum - (divide * 11));

                        // Corrects an overshoot: for sum 6190, 562.7 rounds to 563, 6190 − 6193 =
                        // −3, and adding 11 gives 8.
                        if (ret < 0) ret += 11;

                        // Remainder 10 maps to "0", so there are eleven entries for remainders
                        // 0–10.
                        string[] checkText = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };
                        if (container[10] != checkText[ret])
                        {
                            ErrorMsg = LoadID + " has an incorrect check digit";
                        }
                    }
                    else
                    {
                        // Reached for lengths 9, 10 and 12 that pass the position test.
                        ErrorMsg = "The Container Number is incorrect. Container Numbers should contain 4 characters followed by 7 digits";
                    }
                }
            }

            return ErrorMsg;
        }
    }
}
