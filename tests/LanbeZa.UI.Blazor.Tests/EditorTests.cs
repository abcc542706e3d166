/*
 * Tests the code and rich-text editors against a mocked JavaScript module whose createEditor call
 * returns an editor object with a recorded update method. Edits are fed in through EditedAsync, as
 * the browser side would send them. The tests check the bound value, the Changed callback, the
 * document length limit and read-only handling.
 */
namespace LanbeZa.UI.Blazor.Tests;

public class EditorTests : BunitContext
{
    [Fact]
    public async Task EditorsSendStateAndTakeEditsWithinTheLimit()
    {
        var module = JSInterop.SetupModule(Module.Url);
        var editor = module.SetupModule("createEditor", _ => true);
        editor.SetupVoid("update", _ => true).SetVoidResult();
        string? code = "x = 1", changed = null;
        var cut = Render<HiCodeEditor>(p => p.Add(x => x.Id, "src").Add(x => x.Label, "Source").Add(x => x.Language, "python")
            .Bind(x => x.Value, code, v => code = v).Add(x => x.Changed, v => changed = v));
        // The first two createEditor arguments are the element id and the editor kind.
        Assert.Equal(["src", "code"], module.Invocations["createEditor"][0].Arguments.Take(2));
        Assert.Equal(["x = 1", false, false, "python", true], editor.Invocations["update"][0].Arguments);

        await cut.InvokeAsync(() => cut.Instance.EditedAsync("x = 2"));
        Assert.Equal(("x = 2", "x = 2"), (code, changed));
        // A new Value from the parent is pushed to the editor through another update call.
        cut.Render(p => p.Add(x => x.Value, "y = 3"));
        Assert.Equal("y = 3", editor.Invocations["update"][^1].Arguments[0]);
        // An edit one character over the limit is dropped and leaves the previous value bound.
        await cut.InvokeAsync(() => cut.Instance.EditedAsync(new string('a', HiEditorBase.MAX_DOCUMENT_LENGTH + 1)));
        Assert.Equal("x = 2", code);
        // A starting value over the limit makes rendering throw.
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiCodeEditor>(p => p.Add(x => x.Label, "Big").Add(x => x.Value, new string('a', HiEditorBase.MAX_DOCUMENT_LENGTH + 1))));

        string? rich = null;
        var text = Render<HiRichTextEditor>(p => p.Add(x => x.Id, "notes").Add(x => x.Label, "Notes").Bind(x => x.Value, "", v => rich = v));
        // The rich-text editor is created with the kind "rich" rather than "code".
        Assert.Equal(["notes", "rich"], module.Invocations["createEditor"][^1].Arguments.Take(2));
        // The browser's surface editor reports each edit.
        await text.InvokeAsync(() => text.Instance.EditedAsync("<b>hi</b>"));
        Assert.Equal("<b>hi</b>", rich);
    }

    // Edits are ignored while read-only
    [Fact]
    public async Task EditorIgnoresEditsWhileReadOnly()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        var changes = 0;
        var cut = Render<HiCodeEditor>(p => p.Add(x => x.Label, "Source").Add(x => x.ReadOnly, true).Add(x => x.Changed, _ => changes++));
        await cut.InvokeAsync(() => cut.Instance.EditedAsync("x"));
        Assert.Equal(0, changes);
    }
}
