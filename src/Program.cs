/// <summary>
/// Runs the web host built from Startup until it shuts down.
/// </summary>
public class Program
{

    public static void Main(string[] args)
    {
        Host.CreateDefaultBuilder(args).ConfigureWebHostDefaults(web=>web.UseStartup<Startup>()).Build().Run();
    }

}
