/*
 * Holds one registration record: user name, sequence number, edition, licensed database flags and
 * license key. For trial editions, the license key is an expiry date string.
 */
using System;

namespace LannoTo.ORDesigner
{
    class RegisterInfo
    {
        internal const string TRIAL = "Trial";
        internal const int DAYS = 30;

        internal string UserName;
        private string licenseKey;
        private ORDesignerVersion edition;
        internal int Number;

        internal DatabaseType Database
        {
            get;
            set;
        }

        internal string LicenseKey
        {
            get
            {
                return licenseKey;
            }
            set
            {
                licenseKey = value;
            }
        }

        internal ORDesignerVersion Edition
        {
            get
            {
                // Under zh-CN the edition always reads as Free, whatever was stored, so IsExpried
                // is then always false.
                if (ApplicationInfo.IsCN)
                    return ORDesignerVersion.Free;
                return edition;
            }
            set
            {
                edition = value;
            }
        }

        internal bool IsExpried
        {
            get
            {
                if (Edition != ORDesignerVersion.Trival)
                    return false;

                // Trial keys are parsed as current-culture dates and compared in whole days. An
                // expiry of today or earlier counts as expired; an expiry of tomorrow gives 1 and
                // is still valid.
                DateTime expireDate = Convert.ToDateTime(LicenseKey);
                int days = (expireDate.Date - DateTime.Now.Date).Days;
                return days <= 0;
            }
        }
    }
}
