namespace Dortetia.Common.Design
{
    public class DesignDataPackage
    {
        public string Developer { get { return "© 2017 Max Elsarix & Eva Tellatix"; } }

        public string ProgramTitleFromDb { get; set; }
        public string FullSoftwareVersion { get; set; }
        public string DataBaseLastModification { get; set; }
        public string ProgramLicence { get; set; }
        public bool IsVokabelModus { get; set; }
    }
}
