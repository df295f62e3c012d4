/*
 * Inserts an incentive bill detail inside the caller's transaction, so the caller owns commit and
 * rollback. A null scalar converts to 0 and DBNull throws.
 */
using Microsoft.ApplicationBlocks.Data;
using MySql.Data.MySqlClient;
using System;

namespace AldeRix.VelneVik
{
    public class IncentivePlan : DataProvider
    {
        private const string S_PROC_INCENTIVEBILLDETAIL_INSERT = "Proc_IncentiveBillDetail_insert";

        public static int IncentiveBillDetail_insert(MySqlTransaction tran, MySqlParameter[] param)
        {
            return Convert.ToInt32(SqlHelper.ExecuteScalar(tran, S_PROC_INCENTIVEBILLDETAIL_INSERT, param));
        }
    }
}
