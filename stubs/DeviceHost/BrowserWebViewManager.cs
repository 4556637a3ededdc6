// Stand-in for the Android device's web view: a WebViewManager of the served package
// Microsoft.AspNetCore.Components.WebView whose page is a browser tab, reached over a WebSocket.
using System.Net.WebSockets;
using System.Text;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.Extensions.FileProviders;

namespace DeviceHost;

public sealed class BrowserWebViewManager : WebViewManager
{
    // Defines window.external over the socket for blazor.webview.js, then starts Blazor as the
    // device's web view does once the page has loaded. "__navegar:" messages move the page.
    private const string Puente = """
        <script>
        (function () {
            var socket = new WebSocket(location.origin.replace(/^http/, 'ws') + '/_webview');
            var pendientes = [], receptores = [];
            socket.onopen = function () { pendientes.forEach(function (m) { socket.send(m); }); pendientes = []; };
            socket.onmessage = function (e) {
                if (e.data.indexOf('__navegar:') === 0) { location.href = e.data.substring(10); return; }
                receptores.forEach(function (r) { r(e.data); });
            };
            window.external = {
                sendMessage: function (m) { socket.readyState === 1 ? socket.send(m) : pendientes.push(m); },
                receiveMessage: function (r) { receptores.push(r); }
            };
            window.addEventListener('load', function () { Blazor.start(); });
        })();
        </script>
        """;

    private readonly Uri baseUri;
    private readonly object envio = new();
    private WebSocket socket;

    public BrowserWebViewManager(IServiceProvider services, Uri baseUri, string hostPage)
        : base(services, Microsoft.AspNetCore.Components.Dispatcher.CreateDefault(), baseUri,
               ContenidoEstatico(Path.GetDirectoryName(hostPage)), new JSComponentConfigurationStore(), Path.GetFileName(hostPage))
    {
        this.baseUri = baseUri;
    }

    /// <summary>
    /// The static files below the host page's folder; the build's static web assets are added by
    /// WebViewManager from the entry assembly's manifest.
    /// </summary>
    private static IFileProvider ContenidoEstatico(string carpeta)
        => new PhysicalFileProvider(Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, carpeta ?? "")).FullName);

    public new Microsoft.AspNetCore.Components.Dispatcher Dispatcher => base.Dispatcher;

    /// <summary>
    /// Every GET: a file of the app, or the host page (with the socket's script) for paths with no
    /// extension.
    /// </summary>
    public async Task ServeAsync(HttpContext ctx)
    {
        var url = new Uri(baseUri, ctx.Request.Path.Value.TrimStart('/') + ctx.Request.QueryString).ToString();
        if (!TryGetResponseContent(url, !Path.HasExtension(ctx.Request.Path.Value), out int status, out _, out Stream contenido, out var headers))
        {
            ctx.Response.StatusCode = 404;
            return;
        }
        ctx.Response.StatusCode = status;
        foreach (var (nombre, valor) in headers)
            ctx.Response.Headers[nombre] = valor;
        using (contenido)
        {
            if (headers.TryGetValue("Content-Type", out var tipo) && tipo.StartsWith("text/html"))
            {
                var html = await new StreamReader(contenido).ReadToEndAsync();
                ctx.Response.Headers.ContentLength = null;
                await ctx.Response.WriteAsync(html.Replace("</head>", Puente + "</head>"));
            }
            else
            {
                await contenido.CopyToAsync(ctx.Response.Body);
            }
        }
    }

    /// <summary>
    /// The new page's socket replaces the old one; its text frames go to MessageReceived.
    /// </summary>
    public async Task AttachAsync(WebSocket nuevo, CancellationToken cancelar)
    {
        lock (envio) socket = nuevo;
        var buffer = new byte[16 * 1024];
        var mensaje = new MemoryStream();
        while (nuevo.State == WebSocketState.Open)
        {
            var leido = await nuevo.ReceiveAsync(buffer, cancelar);
            if (leido.MessageType == WebSocketMessageType.Close)
                break;
            mensaje.Write(buffer, 0, leido.Count);
            if (leido.EndOfMessage)
            {
                MessageReceived(baseUri, Encoding.UTF8.GetString(mensaje.ToArray()));
                mensaje.SetLength(0);
            }
        }
    }

    protected override void SendMessage(string message)
    {
        lock (envio)
        {
            if (socket?.State == WebSocketState.Open)
                socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
        }
    }

    protected override void NavigateCore(Uri absoluteUri) => SendMessage("__navegar:" + absoluteUri);
}
