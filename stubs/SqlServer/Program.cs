// Stand-in for SQL Server, for running and testing this project where SQL Server can't be had.
// It speaks only the part of SQL Server's wire protocol (TDS 7.4) that System.Data.SqlClient uses
// here (PRELOGIN without encryption, LOGIN7, RPC calls of stored procedures) and runs each stored
// procedure as the PostgreSQL function of the same name. It holds none of the project's logic.
// Settings: dotnet SqlServer.dll <port on 127.0.0.1> <PostgreSQL connection string>
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

/// <summary>
/// Accepts TDS connections on loopback, with one background thread per client, and answers each
/// request message in turn. PRELOGIN and LOGIN7 get fixed replies. Each RPC becomes a call of the
/// PostgreSQL function of the procedure's name, and its rows, output columns or error are written
/// back as TDS tokens. Each reply is built in memory first and then split into packets.
/// </summary>
static class SqlServer
{
    // SQL_Latin1_General_CP1_CI_AS: VARCHAR text travels in code page 1252.
    static readonly byte[] Intercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static Encoding cp1252 = Encoding.Latin1;
    static NpgsqlDataSource postgres = null!;

    record Parametro(string Nombre, byte Estado, byte[] TipoInfo, object? Valor);

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        cp1252 = Encoding.GetEncoding(1252);
        postgres = NpgsqlDataSource.Create(args[1]);
        var escucha = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        escucha.Start();
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{args[0]}");
        while (true)
        {
            var cliente = escucha.AcceptTcpClient();
            new Thread(() => Atender(cliente)) { IsBackground = true }.Start();
        }
    }

    static void Atender(TcpClient cliente)
    {
        using var red = cliente.GetStream();
        try
        {
            while (true)
            {
                var (tipo, mensaje) = Leer(red);
                var respuesta = tipo switch
                {
                    0x12 => Prelogin(),
                    0x10 => Login(),
                    0x03 => Rpc(mensaje),
                    _ => throw new InvalidDataException($"TDS message type {tipo} is not handled"),
                };
                Enviar(red, respuesta);
            }
        }
        catch (Exception e) when (e is EndOfStreamException or IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
    }

    // One message, put together from its packets; status bit 0x01 marks the last one.
    static (byte, byte[]) Leer(Stream red)
    {
        var mensaje = new MemoryStream();
        var cabecera = new byte[8];
        do
        {
            red.ReadExactly(cabecera);
            var cuerpo = new byte[(cabecera[2] << 8 | cabecera[3]) - 8];
            red.ReadExactly(cuerpo);
            mensaje.Write(cuerpo);
        } while ((cabecera[1] & 0x01) == 0);
        return (cabecera[0], mensaje.ToArray());
    }

    // Replies in packets of at most 4096 bytes, the size the client reads before any change of size.
    static void Enviar(Stream red, byte[] respuesta)
    {
        byte numero = 1;
        for (int i = 0; i == 0 || i < respuesta.Length; i += 4088)
        {
            int n = Math.Min(4088, respuesta.Length - i);
            bool ultimo = i + n >= respuesta.Length;
            red.Write(new byte[] { 0x04, (byte)(ultimo ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, numero++, 0 });
            red.Write(respuesta, i, n);
        }
    }

    // VERSION 16.0 and ENCRYPTION 2 (not supported), so the connection stays without TLS.
    static byte[] Prelogin() => new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 };

    /// <summary>
    /// Any LOGIN7 is accepted without reading its user, password or database. SQL Server, by
    /// contrast, checks the login and answers a failed one with an error token.
    /// </summary>
    static byte[] Login()
    {
        var (ms, w) = Nuevo();
        Token(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(Intercalacion); t.Write((byte)0); });
        Token(w, 0xAD, t =>
        {
            t.Write((byte)1);
            t.Write(new byte[] { 0x74, 0, 0, 4 });
            BVarchar(t, "PostgreSQL stand-in");
            t.Write(new byte[] { 16, 0, 0, 0 });
        });
        Done(w, 0xFD, 0, 0);
        return ms.ToArray();
    }

    static byte[] Rpc(byte[] m)
    {
        int p = BitConverter.ToInt32(m, 0);
        int largo = BitConverter.ToUInt16(m, p);
        string procedimiento = Encoding.Unicode.GetString(m, p + 2, largo * 2);
        p += 2 + largo * 2 + 2;
        var parametros = new List<Parametro>();
        while (p < m.Length)
        {
            string nombre = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
            p += 1 + m[p] * 2;
            byte estado = m[p++];
            byte[] info;
            object? valor;
            switch (m[p])
            {
                case 0x26: // INTN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN: days since 1900, then 1/300 s; sent as ISO text
                    info = m[p..(p + 2)];
                    p += 2;
                    int n = m[p++];
                    valor = n == 0 ? null
                        : info[0] == 0x6F ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, p))
                            .AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, p + 4) / 0.3)).ToString("yyyy-MM-dd HH:mm:ss.fff")
                        : info[0] == 0x6D ? (n == 4 ? BitConverter.ToSingle(m, p) : BitConverter.ToDouble(m, p))
                        : n switch { 1 => m[p], 2 => BitConverter.ToInt16(m, p), 4 => BitConverter.ToInt32(m, p), _ => BitConverter.ToInt64(m, p) };
                    p += n;
                    break;
                case 0xE7: // NVARCHAR
                case 0xA7: // BIGVARCHR
                    info = m[p..(p + 8)];
                    p += 8;
                    int bytes = BitConverter.ToUInt16(m, p);
                    p += 2;
                    if (bytes == 0xFFFF) { valor = null; break; }
                    valor = (info[0] == 0xE7 ? Encoding.Unicode : cp1252).GetString(m, p, bytes);
                    p += bytes;
                    break;
                default:
                    throw new InvalidDataException($"TDS type {m[p]:X2} of {nombre} is not handled");
            }
            parametros.Add(new Parametro(nombre, estado, info, valor));
        }

        var (ms, w) = Nuevo();
        try
        {
            Ejecutar(w, procedimiento, parametros);
        }
        catch (Exception e) when (e is NpgsqlException or ArgumentException)
        {
            string texto = e is PostgresException pe ? pe.MessageText : e.Message;
            (ms, w) = Nuevo();
            Token(w, 0xAA, t =>
            {
                // Every failure goes back as error number 50000, state 1, severity 16, carrying
                // PostgreSQL's message text. SQL Server instead reports each error under its own
                // number.
                t.Write(50000); t.Write((byte)1); t.Write((byte)16);
                t.Write((ushort)texto.Length); t.Write(Encoding.Unicode.GetBytes(texto));
                BVarchar(t, ""); BVarchar(t, procedimiento); t.Write(1);
            });
            Done(w, 0xFE, 0x0002, 0);
        }
        return ms.ToArray();
    }

    // SELECT * FROM name(arg => $1, ...): each input goes as text of unknown type, so PostgreSQL
    // casts it to the function's argument type. Output parameters take the columns of the same name.
    static void Ejecutar(BinaryWriter w, string procedimiento, List<Parametro> parametros)
    {
        var entradas = parametros.Where(x => (x.Estado & 0x01) == 0).ToList();
        foreach (var nombre in entradas.Select(x => x.Nombre.TrimStart('@')).Append(procedimiento))
            if (!Regex.IsMatch(nombre, "^[A-Za-z_][A-Za-z0-9_]*$"))
                throw new ArgumentException($"'{nombre}' is not a plain identifier");
        using var comando = postgres.CreateCommand(
            $"SELECT * FROM {procedimiento}({string.Join(", ", entradas.Select((x, i) => $"{x.Nombre.TrimStart('@')} => ${i + 1}"))})");
        foreach (var x in entradas)
            comando.Parameters.Add(new NpgsqlParameter
            {
                NpgsqlDbType = NpgsqlDbType.Unknown,
                Value = Convert.ToString(x.Valor, CultureInfo.InvariantCulture) ?? (object)DBNull.Value,
            });
        using var lector = comando.ExecuteReader();
        var salidas = parametros.Where(x => (x.Estado & 0x01) != 0).ToList();
        if (salidas.Count > 0)
        {
            bool hay = lector.Read();
            foreach (var x in salidas)
            {
                int columna = Enumerable.Range(0, lector.FieldCount)
                    .First(i => string.Equals(lector.GetName(i), x.Nombre.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                w.Write((byte)0xAC);
                w.Write((ushort)parametros.IndexOf(x));
                BVarchar(w, x.Nombre);
                w.Write((byte)0x01); w.Write(0); w.Write((ushort)0);
                w.Write(x.TipoInfo);
                Valor(w, x.TipoInfo, hay ? lector.GetValue(columna) : null);
            }
            Done(w, 0xFE, 0, 0);
            return;
        }
        // Column types come from the .NET type each PostgreSQL value reads as, so a varchar(20)
        // column is described as NVARCHAR(4000) and a numeric as a float. SQL Server instead sends
        // each column's declared type.
        var tipos = Enumerable.Range(0, lector.FieldCount).Select(i => TipoInfo(lector.GetFieldType(i))).ToList();
        w.Write((byte)0x81);
        w.Write((ushort)lector.FieldCount);
        for (int i = 0; i < lector.FieldCount; i++)
        {
            w.Write(0); w.Write((ushort)0x0001);
            w.Write(tipos[i]);
            BVarchar(w, lector.GetName(i));
        }
        long filas = 0;
        for (; lector.Read(); filas++)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < lector.FieldCount; i++)
                Valor(w, tipos[i], lector.GetValue(i));
        }
        Done(w, 0xFE, 0x0010, filas);
    }

    // int as INTN, float and numeric as FLTN(8), dates as DATETIMN(8), the rest as NVARCHAR(4000).
    static byte[] TipoInfo(Type tipo) =>
        tipo == typeof(int) || tipo == typeof(short) ? [0x26, 4]
        : tipo == typeof(long) ? [0x26, 8]
        : tipo == typeof(double) || tipo == typeof(float) || tipo == typeof(decimal) ? [0x6D, 8]
        : tipo == typeof(DateTime) || tipo == typeof(DateOnly) ? [0x6F, 8]
        : [0xE7, 0x40, 0x1F, .. Intercalacion];

    static void Valor(BinaryWriter w, byte[] tipo, object? valor)
    {
        if (valor is DBNull) valor = null;
        switch (tipo[0])
        {
            case 0x26 when valor != null:
                w.Write(tipo[1]);
                if (tipo[1] == 8) w.Write(Convert.ToInt64(valor)); else w.Write(Convert.ToInt32(valor));
                break;
            case 0x6D when valor != null:
                w.Write((byte)8); w.Write(Convert.ToDouble(valor));
                break;
            case 0x6F when valor != null:
                var fecha = valor is DateOnly dia ? dia.ToDateTime(TimeOnly.MinValue) : (DateTime)valor;
                w.Write((byte)8);
                w.Write((fecha.Date - new DateTime(1900, 1, 1)).Days);
                w.Write((uint)Math.Round(fecha.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            case 0x26 or 0x6D or 0x6F:
                w.Write((byte)0);
                break;
            default:
                if (valor == null) { w.Write((ushort)0xFFFF); break; }
                var texto = (tipo[0] == 0xE7 ? Encoding.Unicode : cp1252).GetBytes(Convert.ToString(valor, CultureInfo.InvariantCulture)!);
                texto = texto[..Math.Min(texto.Length, BitConverter.ToUInt16(tipo, 1))];
                w.Write((ushort)texto.Length); w.Write(texto);
                break;
        }
    }

    static (MemoryStream, BinaryWriter) Nuevo()
    {
        var ms = new MemoryStream();
        return (ms, new BinaryWriter(ms));
    }

    static void Token(BinaryWriter w, byte tipo, Action<BinaryWriter> cuerpo)
    {
        var (ms, t) = Nuevo();
        cuerpo(t);
        w.Write(tipo); w.Write((ushort)ms.Length); w.Write(ms.ToArray());
    }

    static void BVarchar(BinaryWriter w, string texto)
    {
        w.Write((byte)texto.Length); w.Write(Encoding.Unicode.GetBytes(texto));
    }

    static void Done(BinaryWriter w, byte tipo, ushort estado, long filas)
    {
        w.Write(tipo); w.Write(estado); w.Write((ushort)0); w.Write(filas);
    }
}
