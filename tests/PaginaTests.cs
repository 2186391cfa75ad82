/*
 * Drives the employee page end to end over HTTP and checks the result label, the grid rows, the
 * form fields and which controls are rendered. Each test uses its own keys and starts from a fresh
 * page. Crear follows a user's path: Nuevo, an optional click on a calendar day, then Crear with
 * the typed fields. Dates are compared as short day-first text. A failed number conversion is
 * compared as the message .NET gives such a FormatException, shown in the label.
 */
using Xunit;

// Each job of ../shared/JOBS.md through the running page (start.sh): the page's classes, the
// SQL Server stand-in and PostgreSQL, on a new database. Every test uses its own keys.
public class PaginaTests
{
    const string Conversion = "Input string was not in a correct format.";
    // test.sh serves the page in es-MX, whose short dates put the day first. Days of the calendar's
    // month (today's) above 12, so that such a date can't pass as month-first.
    const string FechaCorta = "dd/MM/yyyy";
    /// <summary>
    /// These are days 20 and 25 of the current month. If today is the 3rd, Today.AddDays(20 - 3)
    /// gives the 20th. Both stay within the month the calendar shows, so Elegir's postback can
    /// reach them.
    /// </summary>
    static readonly DateTime Dia20 = DateTime.Today.AddDays(20 - DateTime.Today.Day), Dia25 = Dia20.AddDays(5);

    /// <summary>
    /// Returns the page as left by the Crear postback, so callers can read its Resultado and grid.
    /// With no fecha, no day is clicked, and the stored date is expected to be today.
    /// </summary>
    static async Task<Pagina> Crear(int clave, string nombre = "Ana", string sueldo = "1500.5", string departamento = "2", DateTime? fecha = null)
    {
        var pagina = await new Pagina().Abrir();
        await pagina.Pulsar("btnNuevo");
        if (fecha != null) await pagina.Elegir(fecha.Value);
        await pagina.Pulsar("btnCrear", ("txID", clave.ToString()), ("Nombre", nombre), ("ApPaterno", "López"),
            ("ApMaterno", "Ruiz"), ("Money", sueldo), ("DropDownList1", departamento));
        return pagina;
    }

    [Fact]
    public async Task Lista_departamentos_y_empleados()
    {
        await Crear(101, "Lista");
        var pagina = await new Pagina().Abrir();

        // The sueldo 1500.5 comes back as typed, and the date is today because Crear clicked no
        // day.
        Assert.Equal(new[] { "101", "Lista", "López", "Ruiz", "1500.5", DateTime.Today.ToString(FechaCorta), "2" }, pagina.Fila(101)![..7]);
        Assert.True(pagina.Muestra("btnNuevo"));
        Assert.False(pagina.Muestra("txID") || pagina.Muestra("btnCrear") || pagina.Muestra("btnModificar") || pagina.Muestra("btnCancelar"));
    }

    [Fact]
    public async Task Buscar_lista_todos_y_rechaza_clave_no_numerica()
    {
        await Crear(111);
        await Crear(112);
        var pagina = await new Pagina().Abrir();
        await pagina.Pulsar("btnNuevo");
        await pagina.Pulsar("btnCancelar");
        await pagina.Pulsar("Button1");
        Assert.NotNull(pagina.Fila(111));
        Assert.NotNull(pagina.Fila(112));

        await pagina.Pulsar("btnNuevo");
        // A non-numeric key reaches the page's integer conversion, and the FormatException text
        // shows up as the result.
        await pagina.Pulsar("Button1", ("txID", "abc"));
        Assert.Equal(Conversion, pagina.Resultado);
    }

    [Fact]
    public async Task Nuevo_abre_formulario_vacio()
    {
        var pagina = await new Pagina().Abrir();
        await pagina.Pulsar("btnNuevo");

        foreach (var campo in new[] { "txID", "Nombre", "ApPaterno", "ApMaterno", "Money" })
            Assert.Equal("", pagina.Campo(campo));
        Assert.Contains("<option value=\"3\">Sistemas</option>", pagina.Html);
        Assert.True(pagina.Muestra("btnCrear") && pagina.Muestra("btnCancelar") && pagina.Muestra("Calendar1") && pagina.Muestra("DropDownList1"));
        Assert.False(pagina.Muestra("gvDatos") || pagina.Muestra("btnModificar"));
    }

    [Fact]
    public async Task Crear_registra_y_rechaza_clave_repetida_o_sueldo_no_numerico()
    {
        var pagina = await Crear(121, "Primera");
        Assert.Equal("Empleado 121 registrado.", pagina.Resultado);
        Assert.Equal("Primera", pagina.Fila(121)![1]);

        pagina = await Crear(123, fecha: Dia20);
        Assert.Equal("Empleado 123 registrado.", pagina.Resultado);
        Assert.Equal(Dia20.ToString(FechaCorta), pagina.Fila(123)![5]);

        pagina = await Crear(121, "Segunda");
        Assert.Equal("La clave 121 ya está registrada; no se insertó el empleado.", pagina.Resultado);
        Assert.Equal("Primera", pagina.Fila(121)![1]);

        // A bad sueldo keeps the form open with what was typed. Only after Cancelar brings the
        // grid back can the test check that no row 122 was stored.
        pagina = await Crear(122, "Sueldo", sueldo: "mucho");
        Assert.Equal(Conversion, pagina.Resultado);
        Assert.Equal("Sueldo", pagina.Campo("Nombre"));
        Assert.Equal("mucho", pagina.Campo("Money"));
        await pagina.Pulsar("btnCancelar");
        Assert.Null(pagina.Fila(122));
    }

    [Fact]
    public async Task Editar_carga_el_empleado_y_Modificar_guarda_el_cambio()
    {
        var pagina = await Crear(131, "Carlos", "2000", "3");
        await pagina.Pulsar(pagina.BotonDeFila(131, "Editar"));
        Assert.Equal(("Carlos", "López", "Ruiz", "2000", "3"),
            (pagina.Campo("Nombre"), pagina.Campo("ApPaterno"), pagina.Campo("ApMaterno"), pagina.Campo("Money"), pagina.Campo("DropDownList1")));
        Assert.False(pagina.Muestra("txID") || pagina.Muestra("gvDatos"));
        Assert.True(pagina.Muestra("btnModificar"));

        await pagina.Elegir(Dia25);
        await pagina.Pulsar("btnModificar", ("Nombre", "Carla"), ("Money", "2500.75"), ("DropDownList1", "4"));
        Assert.Equal("Empleado 131 modificado.", pagina.Resultado);
        var fila = pagina.Fila(131)!;
        // Cells 1, 4, 5 and 6 are the name, sueldo, date and department, in the same order the
        // listing test reads them.
        Assert.Equal(("Carla", "2500.75", Dia25.ToString(FechaCorta), "4"), (fila[1], fila[4], fila[5], fila[6]));
    }

    [Fact]
    public async Task Eliminar_desde_la_tabla_quita_la_fila()
    {
        var pagina = await Crear(141);
        await pagina.Pulsar(pagina.BotonDeFila(141, "Eliminar"));
        Assert.Equal("Empleado 141 eliminado.", pagina.Resultado);
        Assert.Null(pagina.Fila(141));
    }

    [Fact]
    public async Task Boton_Eliminar_borra_la_clave_escrita_y_rechaza_desconocida_o_vacia()
    {
        var pagina = await Crear(151);
        await pagina.Pulsar("btnNuevo");
        await pagina.Pulsar("btnEliminar", ("txID", "151"));
        Assert.Equal("Empleado 151 eliminado.", pagina.Resultado);
        Assert.Null(pagina.Fila(151));

        await pagina.Pulsar("btnNuevo");
        await pagina.Pulsar("btnEliminar", ("txID", "159"));
        Assert.Equal("No existe el empleado 159.", pagina.Resultado);

        // Nothing is typed here, so Pulsar posts only the txID field of the last answer, if it had
        // one. An empty key must give the conversion message.
        await pagina.Pulsar("btnEliminar");
        Assert.Equal(Conversion, pagina.Resultado);
    }

    [Fact]
    public async Task Cancelar_vuelve_a_la_lista_con_el_formulario_limpio()
    {
        await Crear(161);
        var pagina = await new Pagina().Abrir();
        await pagina.Pulsar("btnNuevo");
        // The typed key and name, with an empty sueldo, give Cancelar a filled form to discard.
        // The later Nuevo checks that none of it is kept.
        await pagina.Pulsar("btnCrear", ("txID", "162"), ("Nombre", "Nadie"), ("Money", ""));
        await pagina.Pulsar("btnCancelar");
        Assert.NotNull(pagina.Fila(161));
        Assert.False(pagina.Muestra("btnCancelar"));
        Assert.Equal("", pagina.Resultado);

        await pagina.Pulsar("btnNuevo");
        Assert.Equal(("", ""), (pagina.Campo("txID"), pagina.Campo("Nombre")));
    }
}
