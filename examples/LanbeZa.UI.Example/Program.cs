using LanbeZa.UI.Core.Abstracts;
using LanbeZa.UI.Core.Services;
using LanbeZa.UI.Example.Components;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
// Scoped: one dialog queue and one toast list per circuit.
builder.Services.AddScoped<IHiDialogService, HiDialogService>();
builder.Services.AddScoped<IHiToastService, HiToastService>();

var app = builder.Build();
app.UseAntiforgery();
// Serves _framework/ and the library's _content/LanbeZa.UI.Assets/js/lanbeza.js.
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
