/*
 * Checks the text-like inputs: binding and Changed, label targeting, email type, password reveal,
 * the character count warning and error, debounced search, and OTP entry. The second test checks
 * refusals: a blank label, edits to a read-only field, and a code that is not all digits inside an
 * EditForm.
 */
using Microsoft.AspNetCore.Components.Forms;

namespace LanbeZa.UI.Blazor.Tests;

public class TextFieldTests : BunitContext
{
    [Fact]
    public void TextFieldsBindCountAndDebounce()
    {
        string? name = null, changed = null;
        // Bind sets name and Changed sets changed, so both receive "Ada".
        var text = Render<HiTextField>(p => p.Add(x => x.Id, "name").Add(x => x.Label, "Name").Bind(x => x.Value, "", v => name = v).Add(x => x.Changed, v => changed = v));
        text.Find("input").Change("Ada");
        Assert.Equal(("Ada", "Ada"), (name, changed));
        Assert.Equal("name", text.Find("label").GetAttribute("for"));
        Assert.Equal("email", Render<HiEmailField>(p => p.Add(x => x.Label, "Email")).Find("input").GetAttribute("type"));

        var password = Render<HiPasswordField>(p => p.Add(x => x.Label, "Password"));
        Assert.Equal("password", password.Find("input").GetAttribute("type"));
        password.Find("button").Click();
        Assert.Equal("text", password.Find("input").GetAttribute("type"));
        // After reveal the input type becomes text and the button label flips.
        Assert.Equal("Hide password", password.Find("button").TextContent);

        var area = Render<HiTextArea>(p => p.Add(x => x.Label, "Bio").Add(x => x.CharacterCount, 9).Add(x => x.CharacterLimit, 10));
        // 9 of 10 gives the warning class and a status message; 11 then counts as exceeding the
        // limit and marks the textarea invalid.
        Assert.Equal("9 / 10", area.Find(".hi-character-count").TextContent);
        Assert.Contains("hi-count-warning", area.Find(".hi-character-count").ClassName);
        Assert.Equal("Approaching the character limit", area.Find("[role=status]").TextContent);
        area.Render(p => p.Add(x => x.CharacterCount, 11));
        Assert.Equal("Character limit exceeded", area.Find(".hi-field-errors li").TextContent);
        Assert.Equal("true", area.Find("textarea").GetAttribute("aria-invalid"));

        var searches = new List<string?>();
        // With a 100 ms debounce, two inputs inside the window raise one Changed carrying the last
        // value.
        var search = Render<HiSearchField>(p => p.Add(x => x.Label, "Search").Add(x => x.DebounceMilliseconds, 100).Add(x => x.Changed, v => searches.Add(v)));
        search.Find("input").Input("a");
        search.Find("input").Input("ab");
        // WaitForAssertion polls for up to five seconds because the debounce timer fires later.
        search.WaitForAssertion(() => Assert.Equal(["ab"], searches), TimeSpan.FromSeconds(5));

        string? code = null;
        // Six digits are accepted and reach the bound value.
        Render<HiOtpInput>(p => p.Add(x => x.Label, "Code").Bind(x => x.Value, "", v => code = v)).Find("input").Input("123456");
        Assert.Equal("123456", code);
    }

    // Refusals (blank label, read-only, non-digit code)
    [Fact]
    public void TextFieldsRefuseBlankLabelReadOnlyEditsAndNonDigitCodes()
    {
        // A whitespace-only label throws.
        Assert.Throws<ArgumentException>(() => Render<HiTextField>(p => p.Add(x => x.Label, " ")));
        var changes = 0;
        var text = Render<HiTextField>(p => p.Add(x => x.Label, "Name").Add(x => x.ReadOnly, true).Add(x => x.Changed, _ => changes++));
        text.Find("input").Change("x");
        // A read-only field ignores the change, so Changed never runs.
        Assert.Equal(0, changes);

        var model = new Model();
        // Built by hand with Value and ValueExpression only, so the field has an identifier for
        // the form's messages without any ValueChanged callback.
        var form = Render<EditForm>(p => p.Add(x => x.Model, model).Add(x => x.ChildContent, (EditContext _) => b =>
        {
            b.OpenComponent<HiOtpInput>(0);
            b.AddAttribute(1, "Label", "Code");
            b.AddAttribute(2, "Value", model.Code);
            b.AddAttribute(3, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => model.Code));
            b.CloseComponent();
        }));
        form.Find("input").Input("12a");
        // Input with a non-digit leaves Code empty and adds a validation message.
        Assert.Equal("", model.Code);
        Assert.Equal("The value is not valid.", form.Find(".hi-field-errors li").TextContent);
    }

    private sealed class Model { public string Code { get; set; } = ""; }
}
