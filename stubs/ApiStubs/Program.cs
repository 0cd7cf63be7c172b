// Local stand-in of the remote APIs that the parts call (README, "Stand-ins"): one file per API,
// each a static class whose Map(WebApplication) declares its routes and keeps its state in memory.
using System.Reflection;

var app = WebApplication.CreateBuilder(args).Build();
foreach (var map in typeof(Program).Assembly.GetTypes()
    .Select(t => t.GetMethod("Map", BindingFlags.Public | BindingFlags.Static, [typeof(WebApplication)]))
    .Where(m => m != null))
{
    map!.Invoke(null, [app]);
}
app.Run();
