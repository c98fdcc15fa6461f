using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BackEnd.Tests;

public class WebServerTests:IClassFixture<WebServerProcess>
{

    readonly IPEndPoint server;

    public WebServerTests(WebServerProcess process)
    {
        server=IPEndPoint.Parse(process.ReadyLine.Substring("Server Binding at ".Length).TrimEnd('.'));
    }

    string Send(string request)
    {
        using TcpClient client=new TcpClient();
        client.Connect(server);
        NetworkStream stream=client.GetStream();
        stream.Write(Encoding.UTF8.GetBytes(request));
        return new StreamReader(stream).ReadToEnd();
    }

    string Get(string path,string authorization)=>Send("GET "+path+" HTTP/1.1\r\nHost: test\r\n"+authorization+"\r\n");

    const string Admin="Authorization: Basic YWRtaW46YWRtaW4=\r\n";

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
        Assert.EndsWith("\r\n\r\nThis is Ajax test!",Get("/x/aspget.asp",""));
        Assert.EndsWith("\r\n\r\nhello=1",Send("POST /x/aspapply.asp HTTP/1.1\r\nHost: test\r\nContent-Length: 7\r\n\r\nhello=1"));
    }

}
