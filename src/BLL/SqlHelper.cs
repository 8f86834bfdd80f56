/*
 * Runs parameterised SQL against the connection string named TuanStu, using the provider factory
 * named in that setting. CreateCommand opens a new connection for each call and binds args by
 * position as @p0, @p1 and so on. Execute, Scalar and Query each dispose the command, the
 * connection and any reader before returning, so no connection outlives a call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace TuanStu.BLL
{
    /// <summary>
    /// 访问站点数据库（连接字符串TuanStu），参数依次为@p0、@p1……
    /// </summary>
    public static class SqlHelper
    {
        private static DbCommand CreateCommand(string sql, object[] args)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["TuanStu"];
            // If there is no TuanStu entry, setting is null and this line throws
            // NullReferenceException.
            DbConnection connection = DbProviderFactories.GetFactory(setting.ProviderName).CreateConnection();
            connection.ConnectionString = setting.ConnectionString;
            connection.Open();
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                // The parameter name comes from the argument's index, so the first argument is
                // @p0; SQL text may use a name several times or not at all.
                parameter.ParameterName = "@p" + i;
                parameter.Value = args[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        //返回受影响的行数
        public static int Execute(string sql, params object[] args)
        {
            using (DbCommand command = CreateCommand(sql, args))
            using (command.Connection)
            {
                return command.ExecuteNonQuery();
            }
        }

        //返回第一行第一列的整数
        public static int Scalar(string sql, params object[] args)
        {
            using (DbCommand command = CreateCommand(sql, args))
            using (command.Connection)
            {
                // The first column of the first row is converted to int; when there are no rows,
                // ExecuteScalar returns null and Convert.ToInt32 turns it into 0.
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        public static List<T> Query<T>(string sql, Func<IDataRecord, T> read, params object[] args)
        {
            List<T> list = new List<T>();
            using (DbCommand command = CreateCommand(sql, args))
            using (command.Connection)
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // read runs while the reader is on the current row and must copy the values
                    // out, because the reader is disposed once the loop ends.
                    list.Add(read(reader));
                }
            }
            return list;
        }
    }
}
