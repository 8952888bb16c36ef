namespace cyvavo.soft.manager
{
    public static class Global
    {
        /// <summary>
        /// The product's version file, read beside the assembly (Key:Value lines).
        /// </summary>
        public const string AssemblyFileName = "brimevo.ini";
    }
}
