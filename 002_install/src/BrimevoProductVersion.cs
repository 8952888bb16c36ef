/*
 * Plain data record filled by VersionHelper.Get and read by the updater.
 */
using System;

namespace install
{
    public class BrimevoProductVersion
    {
        public int ProductType;
        public string ProductName;
        public string Version;
        public string ApplicationPath;
    }
}
