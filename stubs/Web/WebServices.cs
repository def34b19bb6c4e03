// Stand-ins for the web services the game reaches through WWW, by host name: the FantasyData NFL feeds
// (api.fantasydata.net, files under the folder named by the setting FEED_DATA), Google's reverse geocoding
// (maps.googleapis.com, country boxes from FEED_DATA/countries.json) and the QR code image service
// (api.qrserver.com, a real QR code PNG made with QRCoder). Not these services' own code. WebServices.Install()
// puts them in EngineHost.WebServices (kept across EngineHost.Reset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using QRCoder;
using UnityEngine;

public static class WebServices
{
    public static void Install()
    {
        EngineHost.WebServices["api.fantasydata.net"] = FantasyData;
        EngineHost.WebServices["maps.googleapis.com"] = Geocode;
        EngineHost.WebServices["api.qrserver.com"] = QrCode;
    }

    static string FeedData
    {
        get { return Environment.GetEnvironmentVariable("FEED_DATA") ?? ""; }
    }

    static WebReply Status(int status, string text)
    {
        return new WebReply { status = status, body = Encoding.UTF8.GetBytes(text), error = status + " " + text };
    }

    static Dictionary<string, string> Query(Uri uri)
    {
        var query = new Dictionary<string, string>();
        foreach (string pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            query[Unescape(kv[0])] = kv.Length > 1 ? Unescape(kv[1]) : "";
        }
        return query;
    }

    static string Unescape(string s)
    {
        return Uri.UnescapeDataString(s.Replace('+', ' '));
    }

    // The request path names a file under FEED_DATA, with ".json" added; the subscription key is not checked.
    static WebReply FantasyData(WebRequest request)
    {
        string file = Path.Combine(FeedData, Uri.UnescapeDataString(request.uri.AbsolutePath).TrimStart('/') + ".json");
        if (FeedData == "" || !File.Exists(file))
            return Status(404, "Not Found");
        return new WebReply { body = File.ReadAllBytes(file) };
    }

    class Country
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public double South { get; set; }
        public double West { get; set; }
        public double North { get; set; }
        public double East { get; set; }
    }

    // geocode/xml?latlng=LAT,LON: the first country in countries.json whose box holds the point, in Google's
    // XML shape; ZERO_RESULTS outside every box.
    static WebReply Geocode(WebRequest request)
    {
        if (request.uri.AbsolutePath != "/maps/api/geocode/xml")
            return Status(404, "Not Found");
        string latlng;
        string[] parts = Query(request.uri).TryGetValue("latlng", out latlng) ? latlng.Split(',') : new string[0];
        double lat = 0, lon = 0;
        bool valid = parts.Length == 2
            && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
            && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon);
        string file = Path.Combine(FeedData, "countries.json");
        List<Country> countries = FeedData != "" && File.Exists(file)
            ? JsonSerializer.Deserialize<List<Country>>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
            : new List<Country>();
        Country found = valid ? countries.FirstOrDefault(c => lat >= c.South && lat <= c.North && lon >= c.West && lon <= c.East) : null;
        var response = new XElement("GeocodeResponse", new XElement("status", !valid ? "INVALID_REQUEST" : found == null ? "ZERO_RESULTS" : "OK"));
        if (found != null)
            response.Add(new XElement("result",
                new XElement("type", "country"), new XElement("type", "political"),
                new XElement("formatted_address", found.Name),
                new XElement("address_component",
                    new XElement("long_name", found.Name), new XElement("short_name", found.Code),
                    new XElement("type", "country"), new XElement("type", "political"))));
        string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + response;
        return new WebReply { body = Encoding.UTF8.GetBytes(xml) };
    }

    // create-qr-code/?size=WxH&data=TEXT: a PNG of exactly W by H pixels with the QR code of TEXT centred on white.
    static WebReply QrCode(WebRequest request)
    {
        if (request.uri.AbsolutePath.TrimEnd('/') != "/v1/create-qr-code")
            return Status(404, "Not Found");
        var query = Query(request.uri);
        string data, size;
        if (!query.TryGetValue("size", out size))
            size = "200x200";
        string[] wh = size.Split('x');
        int width = 0, height = 0;
        if (!query.TryGetValue("data", out data) || data == "" || wh.Length != 2
            || !int.TryParse(wh[0], out width) || !int.TryParse(wh[1], out height) || width < 1 || height < 1)
            return Status(400, "Bad Request");
        using (var generator = new QRCodeGenerator())
        using (QRCodeData code = generator.CreateQrCode(data, QRCodeGenerator.ECCLevel.L))
            return new WebReply { body = Png(code.ModuleMatrix, width, height) };
    }

    // The module matrix (quiet zone included) scaled to whole pixels per module where it fits, as 8-bit greyscale.
    static byte[] Png(List<System.Collections.BitArray> modules, int width, int height)
    {
        int n = modules.Count;
        double scale = Math.Min(width, height) / (double)n;
        if (scale >= 1)
            scale = Math.Floor(scale);
        double left = (width - n * scale) / 2, top = (height - n * scale) / 2;
        var raw = new MemoryStream();
        for (int y = 0; y < height; y++)
        {
            raw.WriteByte(0);
            int my = (int)Math.Floor((y - top) / scale);
            for (int x = 0; x < width; x++)
            {
                int mx = (int)Math.Floor((x - left) / scale);
                bool dark = mx >= 0 && my >= 0 && mx < n && my < n && modules[my][mx];
                raw.WriteByte(dark ? (byte)0 : (byte)255);
            }
        }
        var idat = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
            raw.WriteTo(z);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new byte[13];
        BigEndian(header, 0, (uint)width);
        BigEndian(header, 4, (uint)height);
        header[8] = 8; // bit depth; colour type 0 (greyscale), compression, filter and interlace 0
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", idat.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        var number = new byte[4];
        BigEndian(number, 0, (uint)data.Length);
        png.Write(number);
        png.Write(typed);
        BigEndian(number, 0, Crc32(typed));
        png.Write(number);
    }

    static void BigEndian(byte[] buffer, int offset, uint value)
    {
        for (int i = 0; i < 4; i++)
            buffer[offset + i] = (byte)(value >> (24 - 8 * i));
    }

    static uint Crc32(byte[] bytes)
    {
        uint crc = 0xFFFFFFFF;
        foreach (byte b in bytes)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }
}
