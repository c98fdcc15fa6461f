/*
 * Holds the fixed HTTP status lines, header templates and HTML bodies that the request handlers
 * join into responses. An error reply is a start line, then HTTP_ERROR_Head, then an HTML body. A
 * 200 reply is HTTP_OK_Start followed by HTTP_OK_Head once its placeholders are filled.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace WebServer
{
    public partial class HTTPServer
    {
       //回复头
       public static string HTTP_OK_Start       = "HTTP/1.1 200 OK\r\n";           //HTTP正确回复头
       /// <summary>
       /// CurrentType, CurrentEncoding and CurrentLength are placeholder tokens that
       /// create_correct_head replaces; the trailing blank line ends the header, so the body
       /// follows directly.
       /// </summary>
       public static string HTTP_OK_Head        = "Content-type:CurrentType\r\nServer:C# Web\r\nContent-encoding:CurrentEncoding\r\nContent-Length:CurrentLength\r\nConnection:close\r\n\r\n";
       /// <summary>
       /// There is no Content-Length here; with Connection: close, the body ends when the socket
       /// closes.
       /// </summary>
       public static string HTTP_ERROR_Head     = "Content-type:text/html\r\nPragma: no-cache\r\nConnection: close\r\n\r\n";

       //POST函数获取
       public static string HTTP_BadRequest_Start = "HTTP/1.1 400 Bad Request\r\n";
       public static string HTTP_BadRequest_HTML = "<!Doctype html><html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/></head><body><h1>Bad Request!</h1><br />Bad Request, Please try again later!</body></html>";

       //未发现文件
       public static string HTTP_NoFound_Start = "HTTP/1.1 404 Not Found\r\n";
       public static string HTTP_NoFound_HTML = "<!Doctype html><html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/></head><body>File not found.\n</body></html>";

       //HTTP授权请求
       public static string http_need_auth_head = "HTTP/1.1 401 Unauthorized\r\nContent-type:text/html\r\nPragma: no-cache\r\nWWW-Authenticate: Basic realm= SNMP\r\nConnection: close\r\n\r\n";
       public static string http_need_auth_html = "<!Doctype html><html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/></head><body><h1>Authorization required</h1><p>Authorization required,Please try again later!</body></html>";


       //Ajax
       public static string setup = "This is Ajax test!";
    }
}
