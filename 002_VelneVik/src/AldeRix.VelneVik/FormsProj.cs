/*
 * Handles data access for forms. The read methods run named procedures through SqlHelper on a
 * connection that is disposed after each call, and return either every result set or just the
 * first table. The two insert methods instead build a MySqlCommand by hand, serialize a whole
 * DataTable to JSON with Newtonsoft and send it as one procedure parameter. The procedure must
 * therefore parse the JSON itself, and the table's column names become the keys it sees.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using System;
using System.Data;

namespace AldeRix.VelneVik
{
    public class FormsProj : DataProvider
    {
        private const string S_GYM_SECTION_QUESTION_RESPONSE_GET_NEW = "gym_SECTION_QUESTION_RESPONSE_get_New";
        private const string S_GYM_SECTION_QUESTION_RESPONSE_GET_CLONE_NEW = "gym_SECTION_QUESTION_RESPONSE_Clone_get_New";
        private const string S_GYM_SECTION_QUESTION_RESPONSE_GET_PREVIEW_NEW = "gym_SECTION_QUESTION_RESPONSE_Preview_get_New";
        private const string S_PROC_GETSURVEYNAME = "Proc_GetSurveyName";
        private const string S_PROC_CLIENTFORMFILTERDATA_GETALL = "proc_ClientFormFilterData_GetAll";
        private const string S_INSERTUPLOADEDFORMFILES = "InsertUploadedFormFiles";
            private const string S_PROC_UPLOADFORMS_GET = "PROC_UploadForms_Get";
            private const string S_PROC_GETFILES = "Proc_GetFiles";

        public static DataSet FormsQusetion_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GYM_SECTION_QUESTION_RESPONSE_GET_NEW, param);
            }
        }

        public static DataSet FormsQusetion_Clone_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GYM_SECTION_QUESTION_RESPONSE_GET_CLONE_NEW, param);
            }
        }

        public static DataSet FormsQusetion_Preview_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_GYM_SECTION_QUESTION_RESPONSE_GET_PREVIEW_NEW, param);
            }
        }

        /// <summary>
        /// Runs the procedure held in S_PROC_GETSURVEYNAME; the filter-data procedure is reached
        /// through ClientFormFilterData_GetAll below.
        /// </summary>
        public static DataSet CLientFormsFilter(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETSURVEYNAME, param);
            }
        }

        public static DataSet ClientFormFilterData_GetAll(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_CLIENTFORMFILTERDATA_GETALL, param);
            }
        }

        /// <summary>
        /// Newtonsoft writes a DataTable as an array of row objects. A table with columns Id and
        /// Answer and one row becomes [{"Id":1,"Answer":"x"}], and an empty table becomes []. The
        /// selected scalar is converted to int: a null result gives 0 and DBNull throws.
        /// </summary>
        public static int FormsData_Insert(DataTable dt)
        {

            int number = 0;

            string JsonData = JsonConvert.SerializeObject(dt);

            MySqlCommand objCommand = new MySqlCommand();
            MySqlConnection objCon = DataProvider.GetConnection();
            // The connection is opened before the try, so if Open throws there is nothing to
            // close. Once it is open, the finally block closes it whether or not the command
            // succeeds.
            objCon.Open();
            try
            {
                objCommand.Connection = objCon;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.CommandText = "Proc_FormsData_Insert_New";
                objCommand.Parameters.Add(new MySqlParameter("FormsData", JsonData));
                number = Convert.ToInt32(objCommand.ExecuteScalar());
            }
            finally
            {
                objCon.Close();
            }

            return number;
        }

        /// <summary>
        /// Follows FormsData_Insert step for step; only the procedure and the parameter name
        /// differ, and the procedure receives the same row-array JSON shape.
        /// </summary>
        public static int FormsUpload_Insert(DataTable dt)
        {

            int number = 0;

            string JsonData = JsonConvert.SerializeObject(dt);

            MySqlCommand objCommand = new MySqlCommand();
            MySqlConnection objCon = DataProvider.GetConnection();
            objCon.Open();
            try
            {
                objCommand.Connection = objCon;
                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.CommandText = "Proc_FormsDataUpload_INSERT";
                objCommand.Parameters.Add(new MySqlParameter("FormsUpload", JsonData));
                number = Convert.ToInt32(objCommand.ExecuteScalar());
            }
            finally
            {
                objCon.Close();
            }

            return number;
        }
        /// <summary>
        /// First table only; a procedure that returns no result set makes Tables[0] throw.
        /// </summary>
        public static DataTable Forms_UploadForm_get(MySqlParameter[] param)
            {
                using (MySqlConnection conn = GetConnection())
                {
                    return SqlHelper.ExecuteDataset(conn, S_PROC_UPLOADFORMS_GET, param).Tables[0];
                }
            }

        public static DataTable GetFiles(MySqlParameter[] param)
        {
            using (MySqlConnection conn = GetConnection())
            {
                return SqlHelper.ExecuteDataset(conn, S_PROC_GETFILES, param).Tables[0];
            }
        }

    }
}
