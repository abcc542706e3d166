/*
 * Exercises the choice fields under bUnit: checkbox, switch, radio group, select lists, the
 * language, tenant and theme selectors, and the autocomplete. The shared Options put a disabled
 * Beta between two enabled entries. Most checks first change a control to the disabled id to show
 * that the bound value stays as it was, then change it to an enabled id to show that the change
 * goes through. The autocomplete and theme checks set up the JS module calls those components make
 * on their first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace LanbeZa.UI.Blazor.Tests;

public class ChoiceFieldTests : BunitContext
{
    /// <summary>
    /// Beta is disabled. Beta and Berlin both start with B, which the autocomplete filter check
    /// relies on.
    /// </summary>
    private static readonly HiSelectOption[] Options =
        [new() { Id = "a", Label = "Alpha" }, new() { Id = "b", Label = "Beta", Disabled = true }, new() { Id = "c", Label = "Berlin" }];

    [Fact]
    public void ChoiceFieldsTakeOnlyEnabledOptions()
    {
        var check = false;
        Render<HiCheckbox>(p => p.Add(x => x.Label, "Agree").Bind(x => x.Value, false, v => check = v)).Find("input").Change(true);
        Assert.True(check);
        var toggle = Render<HiSwitch>(p => p.Add(x => x.Label, "On"));
        toggle.Find("input").Change(true);
        Assert.Equal("true", toggle.Find("[role=switch]").GetAttribute("aria-checked"));

        string? radio = "a";
        var group = Render<HiRadioGroup>(p => p.Add(x => x.Label, "Plan").Add(x => x.Options, Options).Bind(x => x.Value, radio, v => radio = v));
        // Choosing the disabled b leaves radio at a. Only the enabled c is taken and then marked
        // checked.
        group.FindAll("input")[1].Change("b");
        Assert.Equal("a", radio);
        group.FindAll("input")[2].Change("c");
        Assert.Equal("c", radio);
        Assert.True(group.FindAll("input")[2].HasAttribute("checked"));

        string? single = null;
        var select = Render<HiSelect>(p => p.Add(x => x.Label, "Pick").Add(x => x.Options, Options).Bind(x => x.Value, single, v => single = v));
        select.Find("select").Change("b");
        Assert.Null(single);
        select.Find("select").Change("a");
        Assert.Equal("a", single);

        string[] many = ["b"];
        // The change sends a and an id that no option has. The bound value comes back holding a
        // and b, so the unknown id is dropped and the disabled b that was already selected is
        // kept.
        Render<HiMultiSelect>(p => p.Add(x => x.Label, "Many").Add(x => x.Options, Options).Bind(x => x.Value, many, v => many = v)).Find("select").Change(new ChangeEventArgs { Value = new[] { "a", "zzz" } });
        Assert.Equal(["a", "b"], many);

        string? language = null;
        Render<HiLanguageSelector>(p => p.Add(x => x.Options, Options).Add(x => x.SelectedIdChanged, v => language = v)).Find("select").Change("c");
        Assert.Equal("c", language);

        string? tenant = null, tenantChanged = null;
        var tenants = Render<HiTenantSelector>(p => p.Add(x => x.Options, Options).Add(x => x.SelectedId, "c")
            .Add(x => x.SelectedIdChanged, v => tenant = v).Add(x => x.Changed, v => tenantChanged = v));
        // SelectedId c shows both as the select's value and as the selected option.
        Assert.Equal("c", tenants.Find("select").GetAttribute("value"));
        Assert.True(tenants.Find("option[value=c]").HasAttribute("selected"), tenants.Markup);
        tenants.Find("select").Change("b");
        Assert.Null(tenant);
        tenants.Find("select").Change("a");
        // An accepted change raises both callbacks with the same id. The disabled b before it did
        // not reach SelectedIdChanged.
        Assert.Equal(("a", "a"), (tenant, tenantChanged));
    }

    [Fact]
    public async Task AutocompleteFiltersKeysAndSelects()
    {
        var module = JSInterop.SetupModule(Module.Url);
        var combobox = module.SetupModule("createCombobox", _ => true);
        string? city = null, changed = null;
        // A debounce of zero makes each Input filter at once, so the list can be read right after
        // typing.
        var cut = Render<HiAutocomplete>(p => p.Add(x => x.Id, "city").Add(x => x.Label, "City").Add(x => x.Options, Options).Add(x => x.DebounceMilliseconds, 0)
            .Bind(x => x.Value, null, v => city = v).Add(x => x.Changed, v => changed = v));
        // The combobox script is created with the component's Id.
        Assert.Equal("city", module.Invocations["createCombobox"][0].Arguments[0]);

        cut.Find("input").Input("b");
        // Typing b matches both Beta and Berlin; the disabled Beta still appears in the list.
        Assert.Equal(["Beta", "Berlin"], cut.FindAll("li").Select(li => li.TextContent));
        cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "ArrowDown" });
        // One ArrowDown makes option 1, Berlin, the active one. Enter then raises Value and
        // Changed with c, fills in its label and closes the list.
        Assert.Equal("city-option-1", cut.Find("input").GetAttribute("aria-activedescendant"));
        cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "Enter" });
        Assert.Equal(("c", "c"), (city, changed));
        Assert.Equal("Berlin", cut.Find("input").GetAttribute("value"));
        Assert.Empty(cut.FindAll("li"));

        cut.Find("input").Input("al");
        Assert.Single(cut.FindAll("li"));
        // DismissAsync runs on the renderer's dispatcher, closes the open list and sets
        // aria-expanded to false.
        await cut.InvokeAsync(() => cut.Instance.DismissAsync());
        Assert.Equal("false", cut.Find("input").GetAttribute("aria-expanded"));

        string? asked = null;
        var provided = Render<HiAutocomplete>(p => p.Add(x => x.Label, "Remote").Add(x => x.DebounceMilliseconds, 0)
            .Add(x => x.Provider, (q, _) => { asked = q; return Task.FromResult<IReadOnlyList<HiSelectOption>>([new() { Id = "r", Label = "Rome" }]); }));
        provided.Find("input").Input("ro");
        Assert.Equal("ro", asked);
        // Escape closes the list; ArrowDown reopens it with the provider's results.
        provided.Find("input").KeyDown(new KeyboardEventArgs { Key = "Escape" });
        provided.Find("input").KeyDown(new KeyboardEventArgs { Key = "ArrowDown" });
        Assert.Equal(["Rome"], provided.FindAll("li").Select(li => li.TextContent));
        provided.Find("li button").Click();
        Assert.Equal("Rome", provided.Find("input").GetAttribute("value"));

        var failing = Render<HiAutocomplete>(p => p.Add(x => x.Label, "Broken").Add(x => x.DebounceMilliseconds, 0)
            .Add(x => x.Provider, (_, _) => Task.FromException<IReadOnlyList<HiSelectOption>>(new InvalidOperationException())));
        failing.Find("input").Input("x");
        Assert.Equal("The action failed. Please try again.", failing.Find("[role=status]").TextContent);
    }

    [Fact]
    public void ThemeSelectorSetsThemeAndRaisesChanged()
    {
        var module = JSInterop.SetupModule(Module.Url);
        // The component calls setTheme with its SelectedId on the first render.
        module.SetupVoid("setTheme", _ => true).SetVoidResult();
        var changed = new List<string>();
        var cut = Render<HiThemeSelector>(p => p.Add(x => x.SelectedId, "dark").Add(x => x.Changed, v => changed.Add(v)));
        Assert.Equal("dark", module.Invocations["setTheme"][0].Arguments[0]);
        // An unknown theme id raises nothing. The accepted system id is raised through Changed and
        // sent to setTheme.
        cut.Find("select").Change("neon");
        Assert.Empty(changed);
        cut.Find("select").Change("system");
        Assert.Equal(["system"], changed);
        Assert.Contains(module.Invocations["setTheme"], i => Equals(i.Arguments[0], "system"));
        // An unknown SelectedId is refused as soon as the component renders.
        Assert.Throws<ArgumentException>(() => Render<HiThemeSelector>(p => p.Add(x => x.SelectedId, "neon")));
    }
}
