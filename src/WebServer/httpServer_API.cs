/*
 * HttpPrase holds the lowercased request-line fields and the values derived from the URL.
 * HttpProcess is the per-connection state that socket_process creates and the handlers update
 * across receives, with bs ending as the full response bytes.
 */
namespace WebServer
{
    public partial class HTTPServer
    {
       //struct body 
       public class HttpPrase
       {
           /// <summary>
           /// GET POST PUT DELL
           /// </summary>
           public string http_method;
           public string url;
           public string version;
           public bool dynamic_status;
           public string dynamic_method;
           public string type;
       }
       //struct body 
       public class HttpProcess
       {
           public HttpPrase hpr;
           public byte[] bs;
           public string body;
           public int recv_len;
           public int total_len;
           public bool updata_status;
       }

    }
}
