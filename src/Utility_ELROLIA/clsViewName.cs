/*
 * View names kept as constants, each equal to its own name. The text goes after FROM unchanged, so
 * each value must match a view in the database exactly, or the read fails only when it runs.
 */
namespace Utility_ELROLIA
{
    /// <summary>
    /// Names of the views.
    /// </summary>
    public static class clsViewName
    {
        public const string View_GetOperationCode = "View_GetOperationCode";
        public const string View_GetProductDetailForDispense = "View_GetProductDetailForDispense";
        public const string View_GetProjectNumber = "View_GetProjectNumber";
        public const string View_GetProjectNumber_ForStudy = "View_GetProjectNumber_ForStudy";
        public const string View_GetStudyAndSiteNo = "View_GetStudyAndSiteNo";
        public const string View_LocationMst = "View_LocationMst";
        public const string View_Menu = "View_Menu";
        public const string View_Myprojects = "View_Myprojects";
        public const string View_ProjectManager = "View_ProjectManager";
        public const string View_SiteMst = "View_SiteMst";
        public const string View_SponserMst = "View_SponserMst";
        public const string View_UserMST = "View_UserMST";
    }
}
