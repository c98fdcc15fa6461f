using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc.Testing;
using ModularSystem.Core;
using ModularSystem.Core.Web;

namespace BackEnd.Tests;

public class EntityApiTests:IClassFixture<EntityServiceProcess>,IClassFixture<WebApplicationFactory<Program>>
{

    readonly HttpClient client;

    /// <summary>
    /// The service parameter is never used; declaring EntityServiceProcess as a class fixture is
    /// what starts the process before these tests and stops it after them.
    /// </summary>
    public EntityApiTests(EntityServiceProcess service,WebApplicationFactory<Program> factory)
    {
        client=factory.CreateClient();
    }

    /// <summary>
    /// Posts the entity and returns the id from the StringDTO answer; a status that is not a
    /// success throws before the body is read.
    /// </summary>
    async Task<string> CreateAsync(string route,JsonObject entity)
    {
        HttpResponseMessage response=await client.PostAsJsonAsync(route,entity);
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<StringDTO>())!.Value;
    }

    [Theory]
    [InlineData("/api/user","username")]
    [InlineData("/api/sale","productId")]
    [InlineData("/api/shipping-tag","code")]
    public async Task CreatesAndReadsBack(string route,string field)
    {
        // The posted value must come back unchanged next to the id that the service assigned.
        string id=await CreateAsync(route,new JsonObject(){[field]="posted"});

        JsonObject? read=await client.GetFromJsonAsync<JsonObject>(route+"?id="+id);

        Assert.Equal(id,(string?)read?["id"]);
        Assert.Equal("posted",(string?)read?[field]);
    }

    [Fact]
    public async Task QueriesUpdatesAndDeletes()
    {
        // A fresh GUID keeps the query from matching other sales, such as the one
        // CreatesAndReadsBack posts, because the service keeps entities in memory for its whole
        // run.
        string productId=Guid.NewGuid().ToString();
        string id=await CreateAsync("/api/sale",new JsonObject(){["productId"]=productId,["quantitySold"]=2});

        QueryList<JsonObject>? found=await (await client.PostAsJsonAsync("/api/sale/query",new WebSearchRequest(){Fields={["productId"]=productId}})).Content.ReadFromJsonAsync<QueryList<JsonObject>>();
        QueryList<JsonObject>? none=await (await client.PostAsJsonAsync("/api/sale/query",new WebSearchRequest(){Fields={["productId"]="other"}})).Content.ReadFromJsonAsync<QueryList<JsonObject>>();
        Assert.Equal(id,(string?)Assert.Single(found!.Data)["id"]);
        Assert.Empty(none!.Data);

        // An unknown id answers 200 with false instead of an error status; the read below shows
        // that quantitySold changed from 2 to 5.
        BooleanDTO? updated=await (await client.PutAsJsonAsync("/api/sale",new WebUpdateRequest(){Id=id,Fields={["quantitySold"]=5}})).Content.ReadFromJsonAsync<BooleanDTO>();
        BooleanDTO? unknown=await (await client.PutAsJsonAsync("/api/sale",new WebUpdateRequest(){Id="unknown",Fields={["quantitySold"]=5}})).Content.ReadFromJsonAsync<BooleanDTO>();
        Assert.True(updated!.Value);
        Assert.False(unknown!.Value);
        Assert.Equal(5,(int?)(await client.GetFromJsonAsync<JsonObject>("/api/sale?id="+id))?["quantitySold"]);

        // The first delete removes the sale and gives true. The second finds nothing and gives
        // false, and a read afterward gets 404.
        BooleanDTO? deleted=await (await client.DeleteAsync("/api/sale?id="+id)).Content.ReadFromJsonAsync<BooleanDTO>();
        BooleanDTO? again=await (await client.DeleteAsync("/api/sale?id="+id)).Content.ReadFromJsonAsync<BooleanDTO>();
        Assert.True(deleted!.Value);
        Assert.False(again!.Value);
        Assert.Equal(HttpStatusCode.NotFound,(await client.GetAsync("/api/sale?id="+id)).StatusCode);
    }

    [Fact]
    public async Task UnknownIdAnswersServiceStatusWithJsonMessage()
    {
        HttpResponseMessage response=await client.GetAsync("/api/user?id=unknown");

        Assert.Equal(HttpStatusCode.NotFound,response.StatusCode);
        Assert.Contains("unknown",(await response.Content.ReadFromJsonAsync<WebAppException>())?.Message);
    }

}
