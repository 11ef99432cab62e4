namespace ProductRegistration
{
    /// <summary>
    /// Result of a licence check: whether it is valid, its type and its level.
    /// </summary>
    public class LicContain
    {
        private bool valid;
        private LicenseType licType;
        private LicenseLevel licLevel;

        public LicContain(bool valid, LicenseType licType, LicenseLevel licLevel)
        {
            this.valid = valid;
            this.licType = licType;
            this.licLevel = licLevel;
        }

        public bool getValID()
        {
            return this.valid;
        }

        public LicenseLevel getLicLevel()
        {
            return this.licLevel;
        }

        public LicenseType getLicType()
        {
            return this.licType;
        }
    }
}
