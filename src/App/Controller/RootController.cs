/*
 * Serves two HTML pages: GET home returns the static home page and GET dashboard returns the
 * dashboard SPA file, both read from disk on each request.
 */
using Microsoft.AspNetCore.Mvc;

namespace App.Controller;

[Route("")]
[ApiController]
public class RootController:ControllerBase
{

    [HttpGet("home")]
    public async Task<IActionResult> HomePage()
    {
        string html=await StaticView.GetHomeAsync();
        return Content(html,"text/html");
    }

    [HttpGet("dashboard")]
    public async Task<IActionResult> Dashboard()
    {
        string html=await SpaView.GetDashboardSpaAsync();
        return Content(html,"text/html");
    }
}
