/*
 * Returns dashboard.html from the SPA folder, read anew on each call.
 */
namespace App;

public static class SpaView
{

    public static Task<string> GetDashboardSpaAsync()=>
    new SpaHtmlProvider().GetFileAsync("dashboard.html");

}
