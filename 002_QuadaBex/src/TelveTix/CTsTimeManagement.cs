namespace TelveTix
{
    public static class CTsTimeManagement
    {
        // Tacho modes as TsTimeManagement.CurrentTachoMode().Value holds them
        public static class ETachoMode
        {
            // Rest (TsTimeManagement.enmTachoStates.Rest): the driver is off duty, outside the working modes
            public const int mode_out_of_range = 0;
        }
    }
}
