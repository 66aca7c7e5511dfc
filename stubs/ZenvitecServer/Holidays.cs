// Stand-in for the Zenvitec back office's holiday interface (HolidayInterfaceReq): a user's holidays, the company's bank holidays and the
// user's forbidden days from the data files; holiday requests and cancellations received change the user's holidays.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace ZenvitecServer
{
    public static partial class Program
    {
        enum HolidayType { Requested = 2, Confirmed = 3 }

        static string Holidays(JsonObject c, JsonObject u, string requestType, string holDate, string reason)
        {
            if (u == null) return requestType.StartsWith("Get") ? Item("0") : Ok;
            JsonArray holidays = (u["Holidays"] ??= new JsonArray()).AsArray();
            DateTime Date(JsonNode n) => DateTime.ParseExact(n is JsonObject o ? S(o, "Date") : n.ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            string Ticks(JsonNode n) => Date(n).Ticks.ToString();
            switch (requestType)
            {
                case "GetUserHolidayData":
                    return Item(holidays.Count.ToString()) + string.Concat(holidays.Select(h =>
                    {
                        var type = Enum.Parse<HolidayType>(S(h.AsObject(), "Status"));
                        return Item(((int)type).ToString()) + (type == HolidayType.Requested ? Item(S(h.AsObject(), "Reason")) : "") + Item(Ticks(h));
                    }));
                case "GetBankHolidays":
                    JsonArray bank = c?["BankHolidays"] as JsonArray ?? new JsonArray();
                    return Item(bank.Count.ToString()) + string.Concat(bank.Select(d => Item(Ticks(d)) + Item(Date(d).DayOfWeek.ToString())));
                case "GetUserForbiddenDays":
                    JsonArray forbidden = u["ForbiddenDays"] as JsonArray ?? new JsonArray();
                    return Item(forbidden.Count.ToString()) + string.Concat(forbidden.Select(d => Item(Ticks(d))));
            }
            // AddOrChangeHoliday / DeleteHoliday: the day the app names (dd MMMM yyyy), with the reason for a request
            if (!DateTime.TryParseExact(holDate, "dd MMMM yyyy", CultureInfo.GetCultureInfo("en-GB"), DateTimeStyles.None, out DateTime day))
                return "Unknown date " + holDate;
            foreach (JsonNode h in holidays.Where(h => Date(h) == day && S(h.AsObject(), "Status") == "Requested").ToList()) holidays.Remove(h);
            if (requestType == "AddOrChangeHoliday")
                holidays.Add(new JsonObject { ["Date"] = day.ToString("yyyy-MM-dd"), ["Status"] = "Requested", ["Reason"] = reason });
            return Ok;
        }
    }
}
