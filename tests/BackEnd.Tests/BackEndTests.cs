/*
 * Hosts the back end in memory through WebApplicationFactory and checks its HTML views, its
 * Swagger routes and its error answer when no entity service runs.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using ModularSystem.Core.Web;

namespace BackEnd.Tests;

/// <summary>
/// xUnit shares one factory across this class's tests but builds a new instance, and so a new
/// client, for each test.
/// </summary>
public class BackEndTests:IClassFixture<WebApplicationFactory<Program>>
{

    readonly HttpClient client;

    public BackEndTests(WebApplicationFactory<Program> factory)
    {
        client=factory.CreateClient();
    }

    /// <summary>
    /// The root path is expected to give the Swagger UI page, not a view.
    /// </summary>
    [Theory]
    [InlineData("/home","<title>Home</title>")]
    [InlineData("/dashboard","<title>Dashboard</title>")]
    [InlineData("/","<title>Swagger UI</title>")]
    public async Task ServesView(string path,string title)
    {
        HttpResponseMessage response=await client.GetAsync(path);

        Assert.Equal(HttpStatusCode.OK,response.StatusCode);
        Assert.Equal("text/html",response.Content.Headers.ContentType?.MediaType);
        Assert.Contains(title,await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SwaggerDocumentListsTheApiRoutes()
    {
        HttpResponseMessage document=await client.GetAsync("/swagger/v1/swagger.json");

        Assert.Equal(HttpStatusCode.OK,document.StatusCode);
        string json=await document.Content.ReadAsStringAsync();
        Assert.Contains("\"/api/user\"",json);
        Assert.Contains("\"/api/sale\"",json);
        Assert.Contains("\"/api/shipping-tag\"",json);
    }

    [Fact]
    public async Task UnreachableEntityServiceAnswers500WithJsonMessage()
    {
        // This class starts no entity service and tests don't run in parallel, so the call to the
        // user service should fail and come back as a 500 with a JSON message.
        HttpResponseMessage response=await client.GetAsync("/api/user?id=x");

        Assert.Equal(HttpStatusCode.InternalServerError,response.StatusCode);
        WebAppException? error=await response.Content.ReadFromJsonAsync<WebAppException>();
        Assert.False(string.IsNullOrEmpty(error?.Message));
    }

}
