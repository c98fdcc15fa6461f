// Stand-in for the user (port 2500), sale (2501) and shipping-tag (2502) entity services:
// keeps the entities in memory as JSON, per controller name, and answers EntityWebClient's calls.
using System.Text.Json.Nodes;
using ModularSystem.Core;
using ModularSystem.Core.Web;

// Every handler locks the shared table, so each request reads or changes the stores whole; a
// controller's store is created empty on first use, and new ids are GUIDs without dashes.
WebApplicationBuilder builder=WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://localhost:2500","http://localhost:2501","http://localhost:2502");
WebApplication app=builder.Build();

Dictionary<string,Dictionary<string,JsonObject>> stores=new Dictionary<string,Dictionary<string,JsonObject>>();

Dictionary<string,JsonObject> Store(string controller)
{
    if(!stores.TryGetValue(controller,out Dictionary<string,JsonObject> store))
    {
        store=stores[controller]=new Dictionary<string,JsonObject>();
    }
    return store;
}

IResult NotFound(string controller,string id)=>
Results.NotFound(new WebAppException(){Message="No "+controller+" with Id "+id+"."});

app.MapPost("/{controller}",(string controller,JsonObject entity)=>
{
    lock(stores)
    {
        string id=Guid.NewGuid().ToString("N");
        entity["id"]=id;
        Store(controller)[id]=entity;
        return Results.Ok(new StringDTO(){Value=id});
    }
});

app.MapGet("/{controller}",(string controller,string id)=>
{
    lock(stores)
    {
        return Store(controller).TryGetValue(id,out JsonObject entity)?Results.Ok(entity):NotFound(controller,id);
    }
});

app.MapPost("/{controller}/query",(string controller,WebSearchRequest request)=>
{
    lock(stores)
    {
        List<JsonObject> found=Store(controller).Values.Where(entity=>request.Fields.All(field=>
            entity.TryGetPropertyValue(field.Key,out JsonNode value)&&JsonNode.DeepEquals(value,field.Value))).ToList();
        return Results.Ok(new QueryList<JsonObject>(){Data=found});
    }
});

app.MapPut("/{controller}",(string controller,WebUpdateRequest request)=>
{
    lock(stores)
    {
        if(request.Id==null||!Store(controller).TryGetValue(request.Id,out JsonObject entity))
        {
            return Results.Ok(new BooleanDTO(){Value=false});
        }
        foreach(KeyValuePair<string,JsonNode> field in request.Fields)
        {
            entity[field.Key]=field.Value;
        }
        return Results.Ok(new BooleanDTO(){Value=true});
    }
});

app.MapDelete("/{controller}",(string controller,string id)=>
{
    lock(stores)
    {
        return Results.Ok(new BooleanDTO(){Value=Store(controller).Remove(id)});
    }
});

app.Run();
