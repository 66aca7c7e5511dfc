using System;

/// <summary>
/// IsNumeric from Microsoft.VisualBasic.Information (Note relevant to LowT)
/// </summary>
public static class SimulateIsNumeric
{
	/// <summary>
	/// Any value whose string form parses as a double or as a boolean counts as numeric; null never
	/// does.
	/// </summary>
	public static bool IsNumeric(object expression)
	{
        if (expression == null)
        {
            return false;
        }

		double doubleVal;        
		if (System.Double.TryParse(expression.ToString(), out doubleVal))
		{
			return true;
		}
		
		bool boolVal;
		if (System.Boolean.TryParse(expression.ToString(), out boolVal))
		{
			return true;
		}

		return false;
	}
}
