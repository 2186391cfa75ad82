/*
 * Runs the employee stored procedures: a lookup that returns a DataSet, plus insert, update and
 * delete calls that return the text the procedure writes to its @cMensaje output parameter. Every
 * method opens a new connection from the string read in the constructor, adds parameters by name,
 * executes, and closes the connection in finally, so a failure at any step after the open still
 * releases it. Errors are rethrown to the caller, and the page shows their message in its result
 * label.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data;

namespace WebApplication3.Clases
{
    public class clsEmpleado
    {
        /// <summary>
        /// The connection, command, parameter and adapter are instance fields that every call
        /// overwrites, so one instance should serve one call at a time.
        /// </summary>
        private String stConexion;
        private SqlCommand sqlCommand;
        private SqlConnection sqlConnection;
        private SqlParameter sqlParameter;
        private SqlDataAdapter sqlDataAdapter;

        public clsEmpleado() {
            clsConexion cnx = new clsConexion();
            this.stConexion = cnx.stGetConexion();
        }
        
        public DataSet ConsultarEmpleado(int stClave)
        {
            try
            {
                DataSet ds = new DataSet();
                sqlConnection = new SqlConnection(stConexion);
                sqlConnection.Open();
                sqlCommand = new SqlCommand("spConsultarEmpleados", sqlConnection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Clave_Emp", stClave));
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

        /// <summary>
        /// Parameter names must match those spInsertarEmpleado declares. The salary arrives as text
        /// and is converted here, before the procedure runs.
        /// </summary>
        public String InsertEmpleados(int stClave,String stNombre,String stApP, String stApM, String stMon,String stDate, int stDp)
        {
            try
            {
                sqlConnection = new SqlConnection(stConexion);
                sqlConnection.Open();
                sqlCommand = new SqlCommand("spInsertarEmpleado", sqlConnection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Clave_Emp", stClave));
                sqlCommand.Parameters.Add(new SqlParameter("@Nombre", stNombre));
                sqlCommand.Parameters.Add(new SqlParameter("@ApPaterno", stApP));
                sqlCommand.Parameters.Add(new SqlParameter("@ApMaterno", stApM));
                sqlCommand.Parameters.Add(new SqlParameter("@Sueldo", Convert.ToDouble(stMon)));
                // Parsed in the culture that wrote the string; dt, not the string, is what gets
                // sent, so the database's own date order doesn't matter. Bad text throws.
                DateTime dt = Convert.ToDateTime(stDate);
                sqlCommand.Parameters.Add(new SqlParameter("@FecNac", dt));
                sqlCommand.Parameters.Add(new SqlParameter("@Departamento", stDp));
                // A variable-length output parameter needs an explicit type and Size, and the
                // message read back is at most 100 characters.
                sqlParameter = new SqlParameter();
                sqlParameter.ParameterName = "@cMensaje";
                sqlParameter.SqlDbType = SqlDbType.VarChar;
                sqlParameter.Size = 100;
                sqlParameter.Direction = ParameterDirection.Output;
                sqlCommand.Parameters.Add(sqlParameter);
                sqlCommand.ExecuteNonQuery();
                // Value is filled only after ExecuteNonQuery returns. A NULL message comes back as
                // DBNull, whose ToString gives an empty string.
                return sqlParameter.Value.ToString();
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

        public string ModificarEmpleados(int stClave, String stNombre, String stApP, String stApM, String stMon, String stDate, int stDp)
        {
            try
            {
                sqlConnection = new SqlConnection(stConexion);
                sqlConnection.Open();
                sqlCommand = new SqlCommand("spModificarEmpleado", sqlConnection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Clave_Emp", stClave));
                sqlCommand.Parameters.Add(new SqlParameter("@Nombre", stNombre));
                sqlCommand.Parameters.Add(new SqlParameter("@ApPaterno", stApP));
                sqlCommand.Parameters.Add(new SqlParameter("@ApMaterno", stApM));
                sqlCommand.Parameters.Add(new SqlParameter("@Sueldo", Convert.ToDouble(stMon)));
                DateTime dt = Convert.ToDateTime(stDate);
                sqlCommand.Parameters.Add(new SqlParameter("@FecNac", dt));
                sqlCommand.Parameters.Add(new SqlParameter("@Departamento", stDp));
                sqlParameter = new SqlParameter();
                sqlParameter.ParameterName = "@cMensaje";
                sqlParameter.SqlDbType = SqlDbType.VarChar;
                sqlParameter.Size = 100;
                sqlParameter.Direction = ParameterDirection.Output;
                sqlCommand.Parameters.Add(sqlParameter);
                sqlCommand.ExecuteNonQuery();
                return sqlParameter.Value.ToString();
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

        /// <summary>
        /// Sends only the key and the output message parameter, and returns whatever text the
        /// procedure writes.
        /// </summary>
        public string EliminarEmpleado(int stClave)
        {
            try
            {
                sqlConnection = new SqlConnection(stConexion);
                sqlConnection.Open();
                sqlCommand = new SqlCommand("spEliminarEmpleado", sqlConnection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Clave_Emp", stClave));
                sqlParameter = new SqlParameter();
                sqlParameter.ParameterName = "@cMensaje";
                sqlParameter.SqlDbType = SqlDbType.VarChar;
                sqlParameter.Size = 100;
                sqlParameter.Direction = ParameterDirection.Output;
                sqlCommand.Parameters.Add(sqlParameter);
                sqlCommand.ExecuteNonQuery();
                return sqlParameter.Value.ToString();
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
