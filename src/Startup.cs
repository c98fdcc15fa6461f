/// <summary>
/// Registers MVC, controllers, CORS and Swagger services, then builds the request pipeline. CORS
/// accepts any origin, method and header. Swagger UI is served at the site root because its
/// RoutePrefix is empty. UseCors sits between UseRouting and UseEndpoints, which map the
/// attribute-routed controllers and the Swagger document.
/// </summary>
public class Startup
{
    public Startup(IConfiguration configuration)
    {
        Configuration = configuration;
    }

    public IConfiguration Configuration { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        services.AddMvcCore();
        services.AddControllers();
        services.AddCors();
        services.AddSwaggerGen();
    }

    public void Configure(IApplicationBuilder app,IWebHostEnvironment env)
    {

        app.UseDeveloperExceptionPage();
        app.UseRouting();
        app.UseStaticFiles();
        app.UseCors(options=>options.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader());
        app.UseAuthorization();
        app.UseSwagger();
        app.UseSwaggerUI(options =>
        {
                options.SwaggerEndpoint("/swagger/v1/swagger.json","v1");
                options.RoutePrefix="";
        });
        app.UseEndpoints(endpoints =>
        {
            endpoints.MapControllers();
            endpoints.MapSwagger();
        });

    }

}
