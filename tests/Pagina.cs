using System.Net;
using System.Text.RegularExpressions;

// The page as a browser uses it: each postback sends back the hidden fields, the text boxes and
// the selected items of the last answer, with the pressed button's name.
class Pagina
{
    static readonly string Url = Environment.GetEnvironmentVariable("PAGINA_URL") ?? "http://127.0.0.1:8080/Default.aspx";
    static readonly HttpClient http = new();
    Dictionary<string, string> campos = new();
    public string Html { get; private set; } = "";

    public async Task<Pagina> Abrir()
    {
        Leer(await http.GetStringAsync(Url));
        return this;
    }

    public async Task Pulsar(string boton, params (string Nombre, string Valor)[] escritos)
    {
        var datos = new Dictionary<string, string>(campos) { [boton] = "" };
        foreach (var (nombre, valor) in escritos) datos[nombre] = valor;
        var respuesta = await http.PostAsync(Url, new FormUrlEncodedContent(datos));
        respuesta.EnsureSuccessStatusCode();
        Leer(await respuesta.Content.ReadAsStringAsync());
    }

    // A click on a day of the calendar's month: its postback argument counts days from 2000-01-01.
    public Task Elegir(DateTime fecha) =>
        Pulsar("__EVENTTARGET", ("__EVENTTARGET", "Calendar1"), ("__EVENTARGUMENT", (fecha - new DateTime(2000, 1, 1)).Days.ToString()));

    void Leer(string html)
    {
        Html = html;
        campos = Regex.Matches(html, @"<input type=""(?:hidden|text)""[^>]*>").ToDictionary(
            m => Atributo(m.Value, "name")!, m => Atributo(m.Value, "value") ?? "");
        foreach (Match m in Regex.Matches(html, @"<select name=""(\w+)"".*?</select>", RegexOptions.Singleline))
        {
            var opcion = Regex.Match(m.Value, @"<option selected=""selected"" value=""([^""]*)""");
            if (!opcion.Success) opcion = Regex.Match(m.Value, @"<option value=""([^""]*)""");
            campos[m.Groups[1].Value] = WebUtility.HtmlDecode(opcion.Groups[1].Value);
        }
    }

    static string? Atributo(string etiqueta, string nombre)
    {
        var m = Regex.Match(etiqueta, $@"\b{nombre}=""([^""]*)""");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    public string Resultado => WebUtility.HtmlDecode(Regex.Match(Html, @"<span id=""lblResultado"">(.*?)</span>").Groups[1].Value);

    public bool Muestra(string id) => Regex.IsMatch(Html, $@"\bid=""{id}""");

    public string? Campo(string nombre) => campos.GetValueOrDefault(nombre);

    // The grid's data rows, each as its cells' text; an empty list when the grid shows no rows.
    public List<string[]> Filas => Regex.Matches(Html, @"<tr>\s*<td>.*?</tr>", RegexOptions.Singleline)
        .Select(f => Regex.Matches(f.Value, @"<td>(.*?)</td>", RegexOptions.Singleline).Select(c => WebUtility.HtmlDecode(c.Groups[1].Value.Trim())).ToArray())
        .ToList();

    public string[]? Fila(int clave) => Filas.FirstOrDefault(f => f[0] == clave.ToString());

    // The name of the grid's button (Editar, Eliminar) in the row of that key.
    public string BotonDeFila(int clave, string texto)
    {
        var fila = Regex.Matches(Html, @"<tr>\s*<td>(\d+)</td>.*?</tr>", RegexOptions.Singleline)
            .First(f => f.Groups[1].Value == clave.ToString()).Value;
        return Regex.Match(fila, $@"name=""([^""]+)"" value=""{texto}""").Groups[1].Value;
    }
}
