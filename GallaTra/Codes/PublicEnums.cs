namespace GallaTra.Codes
{
    /// <summary>
    /// The values follow the order of the items in the pickers of SetClassWorksDetailPage.
    /// </summary>
    public static class PublicEnums
    {
        public enum AbsentStatus : byte
        {
            Unknown = 0,
            Present = 1,
            AbsentMovajah = 2,
            AbsentNaMovajah = 3
        }

        public enum WorkStatus : byte
        {
            Unknown = 0,
            Poor = 1,
            Med = 2,
            Good = 3,
            Exelent = 4
        }
    }
}
