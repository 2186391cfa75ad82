/*
 * Reads the "Cnx" connection string from the application configuration for the data classes.
 */
using System.Configuration;
using System.Data.SqlClient;
using System.Web;

namespace WebApplication3.Clases
{
	public class clsConexion
	{
        public string stGetConexion() {
            return ConfigurationManager.ConnectionStrings["Cnx"].ToString();
        }
    }
}
