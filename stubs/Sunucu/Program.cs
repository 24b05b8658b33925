// Stand-in for the terminal web service: answers every WebServisimiz method by name at
// POST <address>/<method>, over the seed data (veri.json) kept in memory while it runs, and serves
// the help page and the photos the seed names (each the same blank placeholder image, foto.jpg).
// Address: OTOGAR_WEBSERVIS (default http://127.0.0.1:5080); seed: --veri <file>.
using System.Reflection;
using System.Text.Json;
using OtogarSistemiMobil;
using Sunucu;

string adres = Environment.GetEnvironmentVariable(WebServisIstemcisi.AdresDegiskeni);
if (string.IsNullOrEmpty(adres)) adres = WebServisIstemcisi.VarsayilanAdres;
adres = adres.TrimEnd('/');
int i = Array.IndexOf(args, "--veri");
string veriYolu = i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(AppContext.BaseDirectory, "veri.json");

Veri veri = Veri.Yukle(veriYolu);
var hizmet = new Hizmet(veri, adres);
var fotolar = veri.Kullanicilar.Select(x => x.FotoURL).Concat(veri.Seferler.SelectMany(x => x.Soforler).Select(x => x.FotoURL)).ToHashSet();

var builder = WebApplication.CreateSlimBuilder();
builder.WebHost.UseUrls(adres);
builder.Logging.ClearProviders();
var app = builder.Build();

app.MapGet("/yardim", () => Results.Content(
    "<html><body><h1>Otogar Sistemi Yardım</h1><p>QR kodu okutmak için ana sayfadaki QR KOD OKUT butonuna basın ve kamerayı koda tutun.</p>" +
    "<p>Sorunlarınız için otogar bilgi işlem birimini arayın.</p></body></html>", "text/html; charset=utf-8"));

app.MapGet("/{**yol}", (string yol) => fotolar.Contains("/" + yol)
    ? Results.File(Path.Combine(AppContext.BaseDirectory, "foto.jpg"), "image/jpeg")
    : Results.NotFound());

app.MapPost("/{metot}", async (string metot, HttpContext ctx) =>
{
    MethodInfo m = typeof(WebServisimiz).GetMethod(metot);
    if (m == null)
        return Results.NotFound();

    JsonElement govde = await JsonSerializer.DeserializeAsync<JsonElement>(ctx.Request.Body);
    object[] parametreler = m.GetParameters().Select(p =>
        govde.ValueKind == JsonValueKind.Object && govde.TryGetProperty(p.Name, out JsonElement v)
            ? v.Deserialize(p.ParameterType)
            : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();

    object sonuc;
    lock (hizmet)
    {
        hizmet.Token = ctx.Request.Headers["GuvenlikToken"].ToString();
        sonuc = m.Invoke(hizmet, parametreler);
    }
    return Results.Text(JsonSerializer.Serialize(sonuc, m.ReturnType), "application/json; charset=utf-8");
});

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("Sunucu hazır: " + adres));
app.Run();
