/*
 * Reads per-user access settings from the userAccessTemplate_getUserSettings procedure in two
 * ways. One method uses the menu replica-or-primary connection with caller-built parameters. The
 * other uses the primary connection with three positional values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;

namespace AldeRix.VelneVik
{
    public class UserAccessTemplateSQL
    {

        /// <summary>
        /// Both constants hold the same procedure name, so either one calls the same procedure.
        /// </summary>
        private const string S_USERACCESSTEMPLATE_GETUSERSETTINGS = "userAccessTemplate_getUserSettings";
        private const string USERSETTINGSFORTENANT = "userAccessTemplate_getUserSettings";

        public static DataTable GetUserTemplateRight_byTenant(MySqlParameter[] param)
        {
            // The replica is used only when the isReadReplicaConnection_menu setting is true.
            // Otherwise the primary connection is used.
            MySqlConnection conn = DataProvider.GetReadReplicaConnection_or_Connection_menu();
            return SqlHelper.ExecuteDataset(conn, USERSETTINGSFORTENANT, param).Tables[0];
        }

        /// <summary>
        /// Runs the same query as Helper.getTenantUserSettings, but always against the primary
        /// connection.
        /// </summary>
        public static DataTable getTenantUserSettings(string userid, string companyid, String tenantId)
        {
            return SqlHelper.ExecuteDataset(DataProvider.GetConnection(), "userAccessTemplate_getUserSettings", userid, companyid, tenantId).Tables[0];
        }
    }
}
