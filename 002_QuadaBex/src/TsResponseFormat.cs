/*
 * Parses responses built from consecutive items, each wrapped in .|S. and .|F. markers, reading
 * one item per call and cutting it off the ref string so repeated calls walk through the fields in
 * order. Typed readers convert the item to bool, int or PlatformDateTime. A second format with :S:
 * and :F: markers carries PodPoc option lists after leading text.
 */
namespace TelveTix
{
	using System;
	using TsPlatform;
	
	public static class TsResponseFormat
	{
		public static void GetItem(ref string Str, ref string ResponseRHS)
		{
			int L = 0;
			int P1 = 0;
			int P2 = 0;

			L = ResponseRHS == null ? 0 : ResponseRHS.Length;

			// Worked example: for ".|S.abc.|F.rest" the start marker is at 0 so P1 is 5, P2 is 7,
			// the item is Substring(4, 3) = "abc" and the remainder is Substring(11, 4) = "rest".
			// Both markers must be present, as this overload checks for neither.
			P1 = ResponseRHS.IndexOf(".|S.") + 5;
			P2 = ResponseRHS.IndexOf(".|F.");
			Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));
		}

		public static string GetItem(ref string ResponseRHS)
		{
			int L = ResponseRHS == null ? 0 : ResponseRHS.Length;;

			int P1 = ResponseRHS.IndexOf(".|S.") + 5;
			int P2 = ResponseRHS.IndexOf(".|F.");
			string Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));

			return Str;
		}
		
		public static string GetItemOrDefault(ref string ResponseRHS, string defaultValue = null)
		{
			if (!string.IsNullOrWhiteSpace(ResponseRHS))
			{
			    int P1 = ResponseRHS.IndexOf(".|S.");
	            int P2 = ResponseRHS.IndexOf(".|F.");
	
			    // Missing markers, or a finish marker before the first start, return the default
			    // and leave ResponseRHS unchanged.
			    if (P1 == -1 || P2 == -1 || P1 > P2) {
			        return defaultValue;
			    }
			    
				int L = ResponseRHS.Length;

				P1 += 5;
				string Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
				// Same remainder as the other overloads, written as P2 + 4.
				ResponseRHS = ResponseRHS.Substring(P2 + 4, L - P2 - 4);
				return Str;
			}
			
			return defaultValue;
		}

		public static void GetBoolean(ref bool Item, ref string ResponseRHS)
		{
			int L = 0;
			int P1 = 0;
			int P2 = 0;
			string Str = null;

			L = ResponseRHS == null ? 0 : ResponseRHS.Length;;

			P1 = ResponseRHS.IndexOf(".|S.") + 5;
			P2 = ResponseRHS.IndexOf(".|F.");
			Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
			// Only the exact, case-sensitive text True gives true.
			if (Str == "True")
			{
				Item = true;
			}
			else
			{
				Item = false;
			}
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));
		}
		
		public static bool GetBoolean(ref string ResponseRHS)
		{
			int L = ResponseRHS == null ? 0 : ResponseRHS.Length;

			int P1 = ResponseRHS.IndexOf(".|S.") + 5;
			int P2 = ResponseRHS.IndexOf(".|F.");
			string Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));
			
			if (Str == "True")
			{
				return true;
			}
			return false;
		}

		public static int GetInt(ref string ResponseRHS)
		{
			int L = ResponseRHS == null ? 0 : ResponseRHS.Length;

			int P1 = ResponseRHS.IndexOf(".|S.") + 5;
			int P2 = ResponseRHS.IndexOf(".|F.");
			// Convert.ToInt32 throws if the trimmed item is not a valid integer.
			int Item = Convert.ToInt32(ResponseRHS.Substring(P1 - 1, P2 - P1 + 1).Trim());
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));

			return Item;
		}
		
		public static void GetTimestamp(ref PlatformDateTime DT, ref string ResponseRHS)
		{
			int L = 0;
			int P1 = 0;
			int P2 = 0;
			string Str = null;

			L = ResponseRHS == null ? 0 : ResponseRHS.Length;

			P1 = ResponseRHS.IndexOf(".|S.") + 5;
			P2 = ResponseRHS.IndexOf(".|F.");
			Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
			DT = new PlatformDateTime(Str);
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));
		}
		
		public static PlatformDateTime GetTimestamp(ref string ResponseRHS)
		{
			int L = ResponseRHS == null ? 0 : ResponseRHS.Length;;
			

			int P1 = ResponseRHS.IndexOf(".|S.") + 5;
			int P2 = ResponseRHS.IndexOf(".|F.");
			PlatformDateTime DT = new PlatformDateTime(ResponseRHS.Substring(P1 - 1, P2 - P1 + 1));
			ResponseRHS = ResponseRHS.Substring(P2 + 5 - 1, L - (P2 + 4));

			return DT;
		}
		
		public static bool HasPodPocOptions(ref string Str)
		{
		    if (Str.IndexOf(":S:") == -1)
            {
                return false;
            }
            return true;
		}

		public static void GetPodPocOptions(string Str, ref string[] Options)
		{
			string[] TmpOptions = null;
			int I = 0;
			string S = "";
			string[] NewOptions = null;

			if (HasPodPocOptions(ref Str))
			{
				// Holds at most 21 options; the loop stops once 4 or fewer characters remain.
				TmpOptions = new string[21];
				I = 0;
				S = Str;
				while (S.Length > 4)
				{
					GetPodPocOption(ref TmpOptions[I], ref S);
					I++;
				}
				NewOptions = new string[I];
				for (int LCV = 0; LCV <= I - 1; LCV++)
				{
					NewOptions[LCV] = TmpOptions[LCV];
				}
				Options = NewOptions;
				return;
			}
			else
			{
				Options = new string[0];
			}
		}

		private static void GetPodPocOption(ref string Str, ref string ResponseRHS)
		{
			int L = 0;
			int P1 = 0;
			int P2 = 0;

			L = ResponseRHS == null ? 0 : ResponseRHS.Length;

			// The remainder keeps the trailing F: of the finish marker. Example: ":S:x:F::S:y:F:"
			// yields x with remainder "F::S:y:F:", then y with remainder "F:", whose length 2 ends
			// the loop in GetPodPocOptions.
			P1 = ResponseRHS.IndexOf(":S:") + 4;
			P2 = ResponseRHS.IndexOf(":F:");
			Str = ResponseRHS.Substring(P1 - 1, P2 - P1 + 1);
			ResponseRHS = ResponseRHS.Substring(P2 + 2 - 1, L - (P2 + 1));
		}

		public static string GetPodPocText(ref string Str)
		{
			// Returns the text before the first :S:, or the whole string when there are no
			// options.
			int P1 = Str.IndexOf(":S:");

			if (P1 == -1)
			{
				return Str;
			}
			else
			{
				return Str.Substring(0, P1);
			}
		}
	}
}
