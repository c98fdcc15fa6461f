/*
 * Tests a separate WebServer program over raw TCP, using the endpoint that WebServerProcess reads
 * from the ready line. Each test writes an HTTP/1.1 request by hand and reads until the server
 * closes. The tests cover basic authentication, 400 and 404 answers, Ajax echoes, bodies that
 * differ from Content-Length, and credentials that come from an environment variable.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BackEnd.Tests;

public class WebServerTests:IClassFixture<WebServerProcess>
{

    readonly IPEndPoint server;

    public WebServerTests(WebServerProcess process)
    {
        // The ready line is "Server Binding at " followed by an address and port; any trailing
        // period is trimmed before IPEndPoint.Parse.
        server=IPEndPoint.Parse(process.ReadyLine.Substring("Server Binding at ".Length).TrimEnd('.'));
    }

    string Send(string request)
    {
        using TcpClient client=new TcpClient();
        client.ReceiveTimeout=10000;
        client.Connect(server);
        NetworkStream stream=client.GetStream();
        stream.Write(Encoding.UTF8.GetBytes(request));
        // Shutting the send side marks the request as complete. ReadToEnd then returns when the
        // server closes, or fails after the 10-second receive timeout.
        client.Client.Shutdown(SocketShutdown.Send);
        return new StreamReader(stream).ReadToEnd();
    }

    /// <summary>
    /// authorization is either empty or a whole header line ending in CRLF; the last CRLF ends the
    /// headers.
    /// </summary>
    internal string Get(string path,string authorization)=>Send("GET "+path+" HTTP/1.1\r\nHost: test\r\n"+authorization+"\r\n");

    internal const string Admin="Authorization: Basic YWRtaW46YWRtaW4=\r\n";

    [Fact]
    public void ServesIndexToAdmin()
    {
        string response=Get("/",Admin);

        Assert.StartsWith("HTTP/1.1 200 OK",response);
        Assert.Contains("Content-type:text/html",response);
        Assert.Contains("<title>WebServer</title>",response);
    }

    [Fact]
    public void RefusesMissingOrWrongCredentials()
    {
        Assert.StartsWith("HTTP/1.1 401",Get("/",""));
        Assert.StartsWith("HTTP/1.1 401",Get("/","Authorization: Basic "+Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:wrong"))+"\r\n"));
    }

    [Fact]
    public void AnswersBadRequestsWithErrors()
    {
        Assert.StartsWith("HTTP/1.1 400",Send("POST /index.html HTTP/1.1\r\nHost: test\r\n"+Admin+"Content-Length: 0\r\n\r\n"));
        Assert.StartsWith("HTTP/1.1 404",Get("/missing.html",Admin));
        Assert.StartsWith("HTTP/1.1 404",Get("/../WebServer.dll",Admin));
    }

    [Fact]
    public void AnswersAjaxCalls()
    {
        // The Ajax paths answer without credentials, and aspapply echoes the body with HTML
        // escaped.
        Assert.EndsWith("\r\n\r\nThis is Ajax test!",Get("/x/aspget.asp",""));
        Assert.EndsWith("\r\n\r\nhello=1",Send("POST /x/aspapply.asp HTTP/1.1\r\nHost: test\r\nContent-Length: 7\r\n\r\nhello=1"));
        Assert.EndsWith("\r\n\r\n&lt;b&gt;hello&lt;/b&gt;",Send("POST /x/aspapply.asp HTTP/1.1\r\nHost: test\r\nContent-Length: 12\r\n\r\n<b>hello</b>"));
        string body=new string('中',1000);
        // 1000 three-byte UTF-8 characters make 3000 bytes, so Content-Length counts bytes, not
        // characters.
        Assert.EndsWith("\r\n\r\n"+body,Send("POST /x/aspapply.asp HTTP/1.1\r\nHost: test\r\nContent-Length: 3000\r\n\r\n"+body));
    }

    [Fact]
    public void EndsPostsWhoseBodyIsLongerOrCutShort()
    {
        Assert.EndsWith("\r\n\r\nhello\r\n",Send("POST /x/aspapply.asp HTTP/1.1\r\nHost: test\r\nContent-Length: 5\r\n\r\nhello\r\n"));
        // The header promises 10 bytes but only 5 arrive, and the server closes without any
        // answer.
        Assert.Equal("",Send("POST /x/aspapply.asp HTTP/1.1\r\nHost: test\r\nContent-Length: 10\r\n\r\nhello"));
    }

}

public class WebServerCredentialsTests
{

    [Fact]
    public void TakesItsCredentialsFromTheSetting()
    {
        // The variable is set before WebServerProcess starts so the child process inherits it, and
        // it is cleared afterward so servers started later don't see it.
        Environment.SetEnvironmentVariable("WEBSERVER_CREDENTIALS","ann:secret");
        try
        {
            using WebServerProcess process=new WebServerProcess();
            WebServerTests server=new WebServerTests(process);

            Assert.StartsWith("HTTP/1.1 200",server.Get("/","Authorization: Basic "+Convert.ToBase64String(Encoding.UTF8.GetBytes("ann:secret"))+"\r\n"));
            // With the setting in place, the header the other tests use is refused.
            Assert.StartsWith("HTTP/1.1 401",server.Get("/",WebServerTests.Admin));
        }
        finally
        {
            Environment.SetEnvironmentVariable("WEBSERVER_CREDENTIALS",null);
        }
    }

}
