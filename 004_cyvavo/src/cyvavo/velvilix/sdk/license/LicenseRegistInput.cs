namespace cyvavo.velvilix.sdk.license
{
    /// <summary>
    /// The installation request sent to the licence server.
    /// </summary>
    public class LicenseRegistInput
    {
        public string CompanyName;
        public string ContactWay;
        public string CompanyType;
        public string DeviceId;
    }

    /// <summary>
    /// The licence server's answer: State 1 or remaining Days above 0 grant the installation.
    /// </summary>
    public class LicenseResult
    {
        public int State;
        public int Days;
    }
}
