/*
 * Looks up departments by running the spConsultarDepartamentos stored procedure with one key and
 * returning its result sets in a DataSet. The constructor reads the connection string once. Each
 * query opens its own connection, and the finally block closes it even when a step fails, while
 * the catch passes the exception on to the caller.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace WebApplication3.Clases
{
    public class clsDepartamento
    {
        private String stConexion;
        private SqlCommand sqlCommand;
        private SqlConnection sqlConnection;
        private SqlParameter sqlParameter;
        private SqlDataAdapter sqlDataAdapter;

        public clsDepartamento() {
            clsConexion cnx = new clsConexion();
            this.stConexion = cnx.stGetConexion();
        }

        /// <summary>
        /// The page passes 0 to fill its drop-down, and the procedure decides which rows that key
        /// selects.
        /// </summary>
        public DataSet ConsultarDepartamento(int stClave)
        {
            try
            {
                DataSet ds = new DataSet();
                sqlConnection = new SqlConnection(stConexion);
                sqlConnection.Open();
                sqlCommand = new SqlCommand("spConsultarDepartamentos", sqlConnection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Departamento", stClave));
                sqlCommand.ExecuteNonQuery();
                sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sqlConnection.Close();
            }
        }
    }
}
