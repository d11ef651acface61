/*
 * Holds a language sheet name and two keys; DailyActionBusiness passes the same text as literals
 * to Language.Get.
 */
namespace Business {
    public class BusinessConstants
    {
        #region Public
        public const string SHEET_BUSINESS = "Business";
        public const string KEY_READY = "AdsBanner.Ready";
        public const string KEY_NOT_READY = "AdsBanner.NotReady";
        #endregion
    }
}
