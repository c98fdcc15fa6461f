/*
 * Serves HTTP over raw sockets. Main starts a listener thread that binds a local address on port
 * 3000 and gives each accepted connection its own thread running socket_process. That thread reads
 * chunks and hands each one to http_engine, which parses the request line once. URLs containing
 * ".asp" go to dynamic_process and all others go to static_process. A shared HttpProcess object
 * carries state between chunks, so a POST body can span several receives. Each handled request
 * ends with the whole response, header and body, in HttpProcess.bs, which is sent in one call
 * before the socket closes.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;

namespace WebServer
{
    class Program
    {
       /// <summary>
       /// The listener thread is a foreground thread, so the process keeps running after Main
       /// returns; the optional first argument is the address prefix, with "192.168" used when none
       /// is given.
       /// </summary>
       static void Main(string[] args)
        {
            Thread myListen_Thread = new Thread(socket_listen);
            myListen_Thread.IsBackground = false;
            myListen_Thread.Start(args.Length > 0 ? args[0] : "192.168");
        }

        private static void socket_listen(Object obj)
        {
            Socket serverSocket = null;
            int port = 3000;
            IPAddress[] ipAddress = Dns.GetHostAddresses(Dns.GetHostName());
            IPAddress ip = null;
            string address_prefix = (string)obj;                  //the first argument
            for (int i = 0; i < ipAddress.GetLength(0); i++)
            {
                ip = (System.Net.IPAddress)ipAddress.GetValue(i);
                if (ip.ToString().StartsWith(address_prefix, StringComparison.Ordinal))
                    break;
            }
            IPEndPoint ipe = new IPEndPoint(ip, port);
            try
            {
                serverSocket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                serverSocket.Bind(ipe);
                serverSocket.Listen(100);
                Console.WriteLine("Server Binding at " + ip + ":" + port + "...");
                Console.WriteLine("Wait for connect....");
                // Accept blocks until a client connects; the loop ends only on an exception, which
                // is printed and ends the listener thread while connection threads already started
                // keep running.
                while (true)
                {
                    Socket basicSocket = serverSocket.Accept();
                    Console.WriteLine("New TCP Socket Create...");
                    ParameterizedThreadStart pts_builder = new ParameterizedThreadStart(socket_process);
                    Thread myProcess_Thread = new Thread(pts_builder);
                    myProcess_Thread.IsBackground = false;
                    //app thread
                    myProcess_Thread.Start(basicSocket);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private static void socket_process(Object obj)
        {
            Socket basicSocket = (Socket)obj;
            try
            {
                string stringdata = "";
                byte[] bytedata = new byte[2000];
                char[] chardata = new char[Encoding.UTF8.GetMaxCharCount(bytedata.Length)];
                // chardata is sized with GetMaxCharCount, so a full 2000-byte chunk always fits.
                // One Decoder serves the whole connection, so a UTF-8 character split across two
                // Receive calls is completed in the next chunk.
                Decoder decoder = Encoding.UTF8.GetDecoder();
                int recv;

                HTTPServer.HttpProcess HttpProcess = new HTTPServer.HttpProcess();
                HttpProcess.updata_status = false;
                HttpProcess.recv_len = 0;
                HttpProcess.total_len = 0;

                // The first pass always runs; more chunks are read only while dynamic_process
                // reports a POST body still short of its Content-Length and the last Receive
                // returned data.
                do
                {
                    //接收一个TCP数据块
                    recv = basicSocket.Receive(bytedata, bytedata.Length, SocketFlags.None);
                    stringdata = new string(chardata, 0, decoder.GetChars(bytedata, 0, recv, chardata, 0));
                    Console.WriteLine(stringdata);
                    //对数据块的HTTP进行解析，其结果在HttpProcess.bs中
                    http_engine(stringdata, recv, HttpProcess);
                } while (HttpProcess.updata_status && recv > 0);

                //socket发送，由于不使用流式HTTP传输，所以以下字节流里包括HTTP头部
                basicSocket.Send(HttpProcess.bs, HttpProcess.bs.Length, SocketFlags.None);
                Console.WriteLine("File Send Finish, Socket Close....\r\n");
                basicSocket.Close();
            }
            catch (Exception e)
            {
                // Any exception, such as an unparsable request line, a base64 format error or a
                // reset connection, is printed and the socket is closed.
                Console.WriteLine(e);
                basicSocket.Close();
            }
        }

        //判断是否POST、请求文件，处理以上两种，返回文件
        private static void http_engine(string str, int len, HTTPServer.HttpProcess HttpProcess)
        {
            // Later chunks of a POST body skip request-line parsing, because hpr was filled from
            // the first chunk.
            if (HttpProcess.updata_status == true)
            {
                dynamic_process(HttpProcess, str);
                return;

            }

            //HTTP字符串切割
            int rn_index = str.IndexOf("\r\n");
            // The request line is the text before the first CRLF; lowercasing it makes the method
            // checks compare against "get" and "post", and it also lowercases the URL used to find
            // the file.
            string headstr = str.Substring(0, rn_index);
            headstr = headstr.ToLower();

            //使用正则表达式切割HTTP请求头
            string[] seg;
            string partten = @"\s+";
            // Splitting on whitespace turns "GET /index.html HTTP/1.1" into ["get", "/index.html",
            // "http/1.1"].
            seg = Regex.Split(headstr, partten);
            HttpProcess.hpr = new HTTPServer.HttpPrase();
            HttpProcess.hpr.http_method = seg[0];
            HttpProcess.hpr.url = seg[1];
            HttpProcess.hpr.version = seg[2];
            //-1 not found
            HttpProcess.hpr.dynamic_status = (HttpProcess.hpr.url.IndexOf(".asp") == -1) ? false : true;
            if (HttpProcess.hpr.dynamic_status == true)
                //后端程序（动态）
                dynamic_process(HttpProcess, str);
            else
                //文件请求（静态）
                static_process(HttpProcess, str);
        }

        //后端处理Ajax程序
        private static void dynamic_process(HTTPServer.HttpProcess HttpProcess, string str)
        {
            string bstr = "";
            if (HttpProcess.updata_status == false)
            {
                int poi = HttpProcess.hpr.url.IndexOf(".");
                int qoi = HttpProcess.hpr.url.LastIndexOf("/");
                // dynamic_method is the text between the last slash and the first dot: for
                // "/api/aspapply.asp", qoi is 4 and poi is 13, which gives Substring(5, 8) =
                // "aspapply".
                HttpProcess.hpr.dynamic_method = HttpProcess.hpr.url.Substring(qoi + 1, poi - qoi - 1);
                if (HttpProcess.hpr.http_method == "post")
                {
                    // The header is searched in the original-case text, so it must be spelled
                    // exactly "Content-Length:"; 16 is the length of "Content-Length: " with one
                    // space, so "Content-Length: 42\r\n" yields "42".
                    poi = str.IndexOf("Content-Length:");
                    str = str.Substring(poi);
                    poi = str.IndexOf("\r\n");
                    string lens = str.Substring(16, poi - 16);
                    HttpProcess.total_len = int.Parse(lens);
                    // The body starts after the first blank line; its UTF-8 byte count goes into
                    // recv_len, so it is compared in bytes with total_len.
                    poi = str.IndexOf("\r\n\r\n");
                    HttpProcess.updata_status = true;
                    str = str.Substring(poi + 4);
                    //~~~if use UTF8.....
                    HttpProcess.recv_len = HttpProcess.recv_len + (Encoding.UTF8.GetBytes(str)).Length;
                }

            }
            else
            {
                //~~~if use UTF8.....
                HttpProcess.recv_len = HttpProcess.recv_len + (Encoding.UTF8.GetBytes(str)).Length;
            }
            // For a GET, total_len stays 0, so the whole request text is appended here and the
            // check below completes the request at once.
            HttpProcess.body += str;

            // With Content-Length 42, a first chunk carrying 30 body bytes leaves updata_status
            // true, and a second chunk with 12 more clears it.
            if (HttpProcess.recv_len >= HttpProcess.total_len)
            {
                HttpProcess.updata_status = false;
            }


            //ajax function transmit
            if (HttpProcess.updata_status == false)
            {
                byte[] bs;
                // aspapply returns the collected body HTML-encoded, its length measured in UTF-8
                // bytes; aspget returns HTTPServer.setup. Any other name leaves bstr empty, so an
                // empty array is stored and sent. hpr.type is never set on this path, so the
                // header falls back to text/html.
                switch (HttpProcess.hpr.dynamic_method)
                {
                    case "aspapply":
                        {
                            str = WebUtility.HtmlEncode(HttpProcess.body);
                            bstr = create_correct_head(HttpProcess, (Encoding.UTF8.GetBytes(str)).Length);
                            bstr += str;
                            break;
                        }
                    case "aspget":
                        {
                            bstr = create_correct_head(HttpProcess, HTTPServer.setup.Length);
                            bstr += HTTPServer.setup;
                            break;
                        }
                }
                //~~~if use UTF8.....
                bs = (Encoding.UTF8.GetBytes(bstr));
                Console.WriteLine(bstr);
                HttpProcess.bs = bs;
            }
        }

        private static void static_process(HTTPServer.HttpProcess HttpProcess, string str)
        {
            string bstr = "";
            HttpProcess.updata_status = false;
            //basic auth
            int poi = str.IndexOf("Authorization:");
            byte[] bs;

            //确定HTTP请求方式为GET
            if (HttpProcess.hpr.http_method != "get")
            {
                //400
                bstr = HTTPServer.HTTP_BadRequest_Start + HTTPServer.HTTP_ERROR_Head + HTTPServer.HTTP_BadRequest_HTML;
                bs = Encoding.UTF8.GetBytes(bstr);
                HttpProcess.bs = bs;
            }
            else if (poi == -1)
            {
                bstr = HTTPServer.http_need_auth_head + HTTPServer.http_need_auth_html;
                bs = Encoding.UTF8.GetBytes(bstr);
                HttpProcess.bs = bs;

            }
            else
            {
                //获取base64编码
                string b64str = str.Substring(poi, str.Substring(poi).IndexOf("\r\n")).Substring("Authorization: Basic ".Length);
                //base64解码
                string credentials = Encoding.UTF8.GetString(Convert.FromBase64String(b64str));
                //判断验证信息  PASSWORD AUTH
                if (!string.Equals(credentials,Environment.GetEnvironmentVariable("WEBSERVER_CREDENTIALS") ?? "admin:admin"))
                {
                    bstr = HTTPServer.http_need_auth_head + HTTPServer.http_need_auth_html;
                    bs = Encoding.UTF8.GetBytes(bstr);
                    HttpProcess.bs = bs;
                }
                else
                {
                    //响应请求（静态文件）
                    string url = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                    string webroot = Path.GetFullPath(url + "html/");
                    int doti;
                    //假如请求为根目录
                    if (string.Compare(HttpProcess.hpr.url, "/") == 0)
                    {
                        url += "html/index.html";
                        HttpProcess.hpr.type = "html";
                    }
                    else
                    {
                        // The leading slash is dropped and URL slashes become the platform
                        // separator; type is the text after the last dot, so "/img/logo.png" gives
                        // "png".
                        url = url + "html/" + HttpProcess.hpr.url.Substring(1);
                        url = url.Replace('/', Path.DirectorySeparatorChar);
                        doti = url.LastIndexOf('.');
                        HttpProcess.hpr.type = url.Substring(doti + 1);
                    }
                    // GetFullPath resolves "." and ".." first, so "/../app.config" resolves into
                    // the base directory, fails the StartsWith test against webroot and gets 404.
                    url = Path.GetFullPath(url);
                    if (!url.StartsWith(webroot, StringComparison.OrdinalIgnoreCase))
                    {
                        //请求路径不在html目录内
                        bstr = HTTPServer.HTTP_NoFound_Start + HTTPServer.HTTP_ERROR_Head + HTTPServer.HTTP_NoFound_HTML;
                        bs = Encoding.UTF8.GetBytes(bstr);
                        HttpProcess.bs = bs;
                        return;
                    }
                    file_process(HttpProcess, bstr, url);
                }
            }
        }

        /// <summary>
        /// Builds the 200 response by reading the whole file into memory and placing its bytes
        /// right after the UTF-8 header, with Content-Length set to the file size. A missing file,
        /// or any error while opening or reading it, gives 404.
        /// </summary>
        private static void file_process(HTTPServer.HttpProcess HttpProcess, string bstr, string url)
        {
            //文件处理
            int fsize;
            byte[] TotalBytes;
            int NumBytes;
            if (File.Exists(url))
            {
                try
                {
                    using (FileStream fs = new FileStream(url, FileMode.Open, FileAccess.Read))
                    {
                        fsize = (int)fs.Length;
                        TotalBytes = new byte[fsize];
                        NumBytes = fs.Read(TotalBytes, 0, fsize);
                        fs.Close();
                        //HTTP流头部，此时已经不发送发送信道了
                        bstr = create_correct_head(HttpProcess, fsize);
                        byte[] bs = Encoding.UTF8.GetBytes(bstr);
                        byte[] dest = new byte[bs.Length + TotalBytes.Length];
                        Buffer.BlockCopy(bs, 0, dest, 0, bs.Length);
                        Buffer.BlockCopy(TotalBytes, 0, dest, bs.Length, TotalBytes.Length);
                        Console.WriteLine("File Send....");
                        HttpProcess.bs = dest;
                    }
                }
                catch
                {
                    HttpProcess.bs = Encoding.UTF8.GetBytes(HTTPServer.HTTP_NoFound_Start + HTTPServer.HTTP_ERROR_Head + HTTPServer.HTTP_NoFound_HTML);
                    Console.WriteLine("文件已打开");
                }
            }
            else
            {
                //找不到文件
                bstr = HTTPServer.HTTP_NoFound_Start + HTTPServer.HTTP_ERROR_Head + HTTPServer.HTTP_NoFound_HTML;
                byte[] bs = Encoding.UTF8.GetBytes(bstr);
                HttpProcess.bs = bs;
            }

        }
        /// <summary>
        /// Fills the three placeholders: len as Content-Length, "*" as the encoding, and a content
        /// type picked by hpr.type, with a null or unlisted type falling to text/html. So len 1024
        /// with type "png" yields "HTTP/1.1 200
        /// OK\r\nContent-type:image/png\r\n...Content-Length:1024\r\nConnection:close\r\n\r\n".
        /// </summary>
        private static string create_correct_head(HTTPServer.HttpProcess HttpProcess,long len)
        {
            string bstr;
            string temphead = HTTPServer.HTTP_OK_Head.Replace("CurrentLength", Convert.ToString(len));
            temphead = temphead.Replace("CurrentEncoding", "*");
            switch (HttpProcess.hpr.type)
            {
                case "jpg":
                    {
                        temphead = temphead.Replace("CurrentType", "application/x-jpg");
                        break;
                    }
                case "png":
                    {
                        temphead = temphead.Replace("CurrentType", "image/png");
                        break;
                    }
                case "html":
                    {
                        temphead = temphead.Replace("CurrentType", "text/html");
                        break;
                    }
                case "gif":
                    {
                        temphead = temphead.Replace("CurrentType", "image/gif");
                        break;
                    }
                case "js":
                    {
                        temphead = temphead.Replace("CurrentType", "application/x-javascript");
                        break;
                    }
                case "asp":
                    {
                        temphead = temphead.Replace("CurrentType", "text/asp");
                        break;
                    }
                case "css":
                    {
                        temphead = temphead.Replace("CurrentType", "text/css");
                        break;
                    }
                default:
                    {
                        temphead = temphead.Replace("CurrentType", "text/html");
                        break;
                    }

            }
            bstr = HTTPServer.HTTP_OK_Start + temphead;
            return bstr;
        }
    }

}
