/*
 * Stand-in for the AltaTor code library site: an HttpListener on 127.0.0.1 that answers what the
 * add-in asks of it. Provider.ashx reads the KILL parameter with AltaTor Share's own
 * EncryptData.Parse and checks it against users.txt (email,password,alias per line); the welcome
 * line comes from welcome.txt. The codes live in codes.xml: the list pages link each of them,
 * CodeInfo.aspx?id=N serves one with what the add-in reads, and AddNewCode.aspx's form adds one.
 * Any other path is 404.
 * Start: AltaTorSite.exe <port>
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using AltaTor.Share;

namespace AltaTorSite
{
    public class Site
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFolder = AppDomain.CurrentDomain.BaseDirectory;

        public Site(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: AltaTorSite.exe <port>");
                return 1;
            }
            new Site(int.Parse(args[0])).Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    try { Answer(context.Request, context.Response); }
                    catch (Exception e) { context.Response.StatusCode = 500; Console.WriteLine(e); }
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            string page = path.Substring(path.LastIndexOf('/') + 1).ToLowerInvariant();
            string folder = request.Url.GetLeftPart(UriPartial.Authority) + path.Substring(0, path.LastIndexOf('/'));
            bool inAddIn = folder.EndsWith("/AddIn", StringComparison.OrdinalIgnoreCase);
            string text;
            response.ContentType = "text/html; charset=utf-8";
            if (page == "provider.ashx")
            {
                text = Provider(request, response, folder);
            }
            else if (inAddIn && page == "codeinfo.aspx" && Code(request.QueryString["id"]) is XElement code)
            {
                string subject = WebUtility.HtmlEncode((string)code.Attribute("Subject"));
                text = Page(subject,
                    "<script type=\"text/javascript\">function UsedInAddin_GetBuImportCodeID() { return 'buImportCode'; }</script>"
                    + "<input type=\"hidden\" id=\"UsedInAddin_CodeSubject\" value=\"" + subject + "\" />"
                    + "<input type=\"hidden\" id=\"UsedInAddin_CodeUrl\" value=\"" + WebUtility.HtmlEncode(request.Url.AbsoluteUri) + "\" />"
                    + "<input type=\"hidden\" id=\"UsedInAddin_CodeText\" value=\"" + WebUtility.HtmlEncode(code.Value) + "\" />"
                    + "<pre>" + WebUtility.HtmlEncode(code.Value) + "</pre><button id=\"buImportCode\">导入代码</button>");
            }
            else if (inAddIn && page == "addnewcode.aspx" && request.HttpMethod == "POST")
            {
                response.Redirect(folder + "/CodeInfo.aspx?id=" + AddCode(request));
                return;
            }
            else if (inAddIn && page == "addnewcode.aspx")
            {
                text = Page("分享新代码",
                    "<script type=\"text/javascript\">function UsedInAddin_GetCodeContextDomID() { return 'codeContext'; }</script>"
                    + "<form method=\"post\"><input name=\"subject\" /><textarea id=\"codeContext\" name=\"code\"></textarea><input type=\"submit\" value=\"分享\" /></form>");
            }
            else if (inAddIn && (page == "default.aspx" || page == "favorite.aspx" || page == "mine.aspx"))
            {
                string title = page == "default.aspx" ? "代码库" : page == "favorite.aspx" ? "我的收藏" : "我的贡献 " + WebUtility.HtmlEncode(request.QueryString["type"]);
                text = Page(title, string.Concat(Codes().Root.Elements().Select(c =>
                    "<p><a href=\"CodeInfo.aspx?id=" + (string)c.Attribute("Id") + "\">" + WebUtility.HtmlEncode((string)c.Attribute("Subject")) + "</a></p>")));
            }
            else
            {
                response.StatusCode = 404;
                text = Page("404", "Not found");
            }
            if (text == null) return;
            byte[] body = Encoding.UTF8.GetBytes(text);
            response.OutputStream.Write(body, 0, body.Length);
        }

        private string Provider(HttpListenerRequest request, HttpListenerResponse response, string folder)
        {
            response.ContentType = "text/plain; charset=utf-8";
            switch (request.QueryString["do"])
            {
                case "GetWelcomeInfo":
                    return File.ReadAllText(Path.Combine(dataFolder, "welcome.txt")).Trim();
                case "GetUserInfo":
                    string alias = Alias(request);
                    if (alias == null) break;
                    response.ContentType = "text/xml; charset=utf-8";
                    return "<UserInfo><Alias>" + WebUtility.HtmlEncode(alias) + "</Alias></UserInfo>";
                case "CheckAddInLogin":
                    if (Alias(request) == null) break;
                    string to = request.QueryString["goto"];
                    if (string.IsNullOrEmpty(to)) to = "AddIn/Default.aspx";
                    response.Redirect(to.StartsWith("http://") || to.StartsWith("https://") ? to : folder + "/" + to.TrimStart('/'));
                    return null;
            }
            response.StatusCode = 403;
            return "Access denied";
        }

        private XDocument Codes()
        {
            return XDocument.Load(Path.Combine(dataFolder, "codes.xml"));
        }

        /// <summary>The code with this id, or null.</summary>
        private XElement Code(string id)
        {
            return Codes().Root.Elements().FirstOrDefault(c => (string)c.Attribute("Id") == id);
        }

        /// <summary>Adds the posted subject and code to codes.xml with the next id, and returns that id.</summary>
        private int AddCode(HttpListenerRequest request)
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var form = body.Split('&').Select(p => p.Split('=')).Where(p => p.Length == 2)
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p[1]));
            XDocument codes = Codes();
            int id = codes.Root.Elements().Select(c => (int)c.Attribute("Id")).DefaultIfEmpty(0).Max() + 1;
            codes.Root.Add(new XElement("Code", new XAttribute("Id", id),
                new XAttribute("Subject", form.ContainsKey("subject") ? form["subject"] : ""), form.ContainsKey("code") ? form["code"] : ""));
            codes.Save(Path.Combine(dataFolder, "codes.xml"));
            return id;
        }

        /// <summary>The alias of the user whose email and password the KILL parameter carries, or null.</summary>
        private string Alias(HttpListenerRequest request)
        {
            EncryptData data = EncryptData.Parse(request.QueryString[Const.EncryptKeyName]);
            if (data == null) return null;
            return File.ReadAllLines(Path.Combine(dataFolder, "users.txt"))
                .Select(l => l.Split(','))
                .Where(u => u.Length == 3 && u[0] == data.Email && u[1] == data.Psw)
                .Select(u => u[2]).FirstOrDefault();
        }

        private static string Page(string title, string body)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>" + title + "</title></head><body><h1>" + title + "</h1>" + body + "</body></html>";
        }
    }
}
