/*
 * Returns home.html from the static folder, read anew on each call.
 */
namespace App;

public static class StaticView
{

    public static Task<string> GetHomeAsync()=>
    new StaticHtmlProvider().GetFileAsync("home.html");

}
