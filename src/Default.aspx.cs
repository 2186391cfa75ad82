/*
 * Lists, searches, creates, edits and deletes employees through clsEmpleado, and fills the
 * department drop-down through clsDepartamento. The page switches between a list mode set up by
 * init and a form mode opened by Nuevo or by a grid Editar command. Whether btnCrear or
 * btnModificar is visible decides which save the form performs. A successful data change ends with
 * init, and results or exception messages go to lblResultado.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebApplication3.Clases;

namespace WebApplication3
{
    public partial class Default : System.Web.UI.Page
    {
        /// <summary>
        /// Only the first request runs init, because on a postback it would clear the text boxes
        /// before the click handlers read them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                init();
            }
        }

        /// <summary>
        /// st shows or hides the form fields and Cancel. When solicita is 2, the ID box and its
        /// label stay hidden even when st is true, so in edit mode the key cannot be retyped. Any
        /// other value lets them follow st.
        /// </summary>
        public void formstate(Boolean st, int solicita)
        {
            if (solicita==2)
            {
                txID.Visible = false;
                Label1.Visible = false;
            }
            else{
                txID.Visible = st;
                Label1.Visible = st;
            }

            Nombre.Visible = st;
            ApPaterno.Visible = st;
            ApMaterno.Visible = st;
            Money.Visible = st;
            DropDownList1.Visible = st;
            Calendar1.Visible = st;
            Label2.Visible = st;
            Label3.Visible = st;
            Label4.Visible = st;
            Label5.Visible = st;
            Label6.Visible = st;
            Label7.Visible = st;
            
            btnCancelar.Visible = st;

        }

        /// <summary>
        /// Returns to list mode: the grid is bound with key 0 and the form is emptied and hidden.
        /// lblResultado is cleared last, so callers that show a message must set it after init.
        /// </summary>
        public void init()
        {
            cargarDepartamentos();
            consultarEmpleado(0);
            clearForm();
            btnNuevo.Visible = true;
            gvDatos.Visible = true;
            btnCrear.Visible = false;
            btnModificar.Visible = false;
            btnCancelar.Visible = false;
            formstate(false,0);
            lblResultado.Text = "";
        }

        public void clearForm() {
            txID.Text = "";
            Nombre.Text = "";
            ApPaterno.Text = "";
            ApMaterno.Text = "";
            Money.Text = "";
            Calendar1.SelectedDate = DateTime.Today;
            cargarDepartamentos();
        }

        public void cargarDepartamentos() {
            clsDepartamento departamento = new clsDepartamento();
            System.Data.DataSet tabla = departamento.ConsultarDepartamento(0);
            DropDownList1.DataSource = tabla;
            DropDownList1.DataValueField = "Departamento";
            DropDownList1.DataTextField = "Descripcion";
            DropDownList1.DataBind();
        }

        public void consultarEmpleado(int id) {
            clsEmpleado empleado = new clsEmpleado();
            System.Data.DataSet tabla;
            tabla = empleado.ConsultarEmpleado(id);
            // An empty first table binds the grid to null, so it shows no rows. If the procedure
            // returns no result set at all, Tables[0] throws.
            if (tabla.Tables[0].Rows.Count == 0)
            {
                gvDatos.DataSource = null;
            }
            else
            {
                gvDatos.DataSource = tabla;
            }
            gvDatos.DataBind();
        }
        
        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                int st_clave = 0;
                // An empty box searches with 0, the key init uses. Convert.ToInt16 throws on
                // non-numeric text or on values outside -32768..32767, and the catch shows that
                // message.
                if (txID.Text != "")
                {
                    st_clave = Convert.ToInt16(txID.Text);
                }
                consultarEmpleado(st_clave);
                
            }
            catch (Exception ex)
            {
                lblResultado.Text = ex.Message;
            }
        }

        protected void btnCrear_Click(object sender, EventArgs e)
        {
            lblResultado.Text = "";
            try
            {
                clsEmpleado empleado = new clsEmpleado();

                // The date becomes short-date text here and is parsed back in clsEmpleado, both in
                // the current culture, so the time of day is dropped.
                String st_date = Calendar1.SelectedDate.ToShortDateString();
                String st_departamento = DropDownList1.SelectedValue;

                String mensaje = empleado.InsertEmpleados(Convert.ToInt16(txID.Text), Nombre.Text, ApPaterno.Text , ApMaterno.Text , Money.Text , st_date , Convert.ToInt16(st_departamento));

                // init runs before the message is set because init clears lblResultado. On failure
                // init is skipped, so the form keeps what the user typed.
                init();
                lblResultado.Text = mensaje;
            }
            catch (Exception ex) {
                lblResultado.Text = ex.Message;
            }
            
        }

        protected void btnModificar_Click(object sender, EventArgs e)
        {
            lblResultado.Text = "";
            try
            {
                clsEmpleado empleado = new clsEmpleado();

                String st_date = Calendar1.SelectedDate.ToShortDateString();
                String st_departamento = DropDownList1.SelectedValue;

                // txID is hidden in edit mode but still holds the key that carga_empleado_Editar
                // put there.
                String mensaje = empleado.ModificarEmpleados(Convert.ToInt16(txID.Text), Nombre.Text, ApPaterno.Text, ApMaterno.Text, Money.Text, st_date, Convert.ToInt16(st_departamento));

                init();
                lblResultado.Text = mensaje;
            }
            catch (Exception ex)
            {
                lblResultado.Text = ex.Message;
            }
            
        }

        protected void btnEliminar_Click(object sender, EventArgs e)
        {
            try
            {
                // eliminar_Empleado catches its own data errors, so this catch only sees a bad or
                // out-of-range key in txID.
                eliminar_Empleado(Convert.ToInt16(txID.Text));
            }
            catch (Exception ex)
            {
                lblResultado.Text = ex.Message;
            }
        }

        public void eliminar_Empleado(int id) {
            lblResultado.Text = "";
            try
            {
                clsEmpleado empleado = new clsEmpleado();
                String mensaje = empleado.EliminarEmpleado(id);
                init();
                lblResultado.Text = mensaje;
            }
            catch (Exception ex)
            {
                lblResultado.Text = ex.Message;
            }
        }

        /// <summary>
        /// Expects at least one row and fills the form from the first. The department value must
        /// match an item loaded by cargarDepartamentos, otherwise setting SelectedValue throws.
        /// </summary>
        public void carga_empleado_Editar(int id) {
            clsEmpleado empleado = new clsEmpleado();
            System.Data.DataSet tabla;
            tabla = empleado.ConsultarEmpleado(id);
            txID.Text = id.ToString();
            Nombre.Text = tabla.Tables[0].Rows[0]["Nombre"].ToString();
            ApPaterno.Text = tabla.Tables[0].Rows[0]["ApPaterno"].ToString();
            ApMaterno.Text = tabla.Tables[0].Rows[0]["ApMaterno"].ToString();
            Money.Text = tabla.Tables[0].Rows[0]["Sueldo"].ToString();
            String fecha = tabla.Tables[0].Rows[0]["FecNac"].ToString();
            DateTime dt = Convert.ToDateTime(fecha);
            Calendar1.SelectedDate = dt;
            DropDownList1.SelectedValue= tabla.Tables[0].Rows[0]["Departamento"].ToString();
        }

        protected void gvDatos_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The clicked control's naming container is its GridViewRow. The key is read from that
            // row's first cell text, so the grid's first column must show the key as plain text.
            GridViewRow gvRow = (GridViewRow)((Control)e.CommandSource).NamingContainer;
            int rowIndex = gvRow.RowIndex;
            int st_clave=Convert.ToInt32(gvDatos.Rows[rowIndex].Cells[0].Text);
            switch (e.CommandName) {
                case "Editar":
                    // Edit mode shows the form without the ID box, offers only Modificar, and
                    // hides the grid until init runs.
                    formstate(true, 2);
                    btnCrear.Visible = false;
                    btnModificar.Visible = true;
                    btnNuevo.Visible = false;
                    gvDatos.Visible = false;
                    carga_empleado_Editar(st_clave);
                    break;
                case "Eliminar":
                    eliminar_Empleado(st_clave);
                    break;
            }
        }

        protected void btnNuevo_Click(object sender, EventArgs e)
        {
            // solicita 1 shows the ID box, because a new employee's key is typed by the user.
            formstate(true, 1);
            btnCrear.Visible = true;
            btnModificar.Visible = false;
            clearForm();
            btnNuevo.Visible = false;
            gvDatos.Visible = false; 
        }

        protected void btnCancelar_Click(object sender, EventArgs e)
        {
            init();
        }
    }
}
