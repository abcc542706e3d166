/*
 * Tests the validation summary inside an EditForm with data annotations, and the file upload's
 * count, size and disabled rules. The summary test mocks the focusElement interop call to count
 * how often the summary takes focus. The upload tests drive InputFile with in-memory text files
 * and record each batch passed to SelectedFiles.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace LanbeZa.UI.Blazor.Tests;

public class FormTests : BunitContext
{
    private sealed class Model { [Required] public string? Name { get; set; } }

    [Fact]
    public void ValidationSummaryListsErrorsAndTakesFocusOnlyWhenInvalid()
    {
        var module = JSInterop.SetupModule(Module.Url);
        // focusElement is set up only for the summary's id.
        module.SetupVoid("focusElement", "summary").SetVoidResult();
        var model = new Model();
        var form = Render<EditForm>(p => p.Add(x => x.Model, model).Add(x => x.ChildContent, (EditContext _) => b =>
        {
            b.OpenComponent<DataAnnotationsValidator>(0);
            b.CloseComponent();
            b.OpenComponent<HiValidationSummary>(1);
            b.AddAttribute(2, "Id", "summary");
            b.CloseComponent();
        }));
        // Nothing is focused before the first submit.
        Assert.Empty(module.Invocations["focusElement"]);
        form.Find("form").Submit();
        Assert.Equal("The Name field is required.", form.Find("#summary li").TextContent);
        Assert.Single(module.Invocations["focusElement"]);
        model.Name = "Ada";
        form.Find("form").Submit();
        Assert.Empty(form.FindAll("#summary li"));
        // A valid submit empties the list and does not focus again, so the call count stays at
        // one.
        Assert.Single(module.Invocations["focusElement"]);
    }

    [Fact]
    public void FileUploadKeepsCountAndSizeLimitsAndCancels()
    {
        var batches = new List<IReadOnlyList<IBrowserFile>>();
        var cancelled = 0;
        var cut = Render<HiFileUpload>(p => p.Add(x => x.MaxFiles, 2).Add(x => x.MaxBytes, 5)
            .Add(x => x.SelectedFiles, files => batches.Add(files)).Add(x => x.Cancelled, () => cancelled++));
        var input = cut.FindComponent<InputFile>();
        // Three files exceed MaxFiles of 2. Like the eight-byte file below, which exceeds MaxBytes
        // of 5, they show an alert and pass nothing on.
        input.UploadFiles(InputFileContent.CreateFromText("a", "1.txt"), InputFileContent.CreateFromText("b", "2.txt"), InputFileContent.CreateFromText("c", "3.txt"));
        Assert.Equal("The value is not valid.", cut.Find("[role=alert]").TextContent);
        input.UploadFiles(InputFileContent.CreateFromText("too long", "big.txt"));
        cut.Find("[role=alert]");
        Assert.Empty(batches);
        // Two files of three and two bytes fit both limits and are passed on as one batch.
        input.UploadFiles(InputFileContent.CreateFromText("abc", "ok.txt"), InputFileContent.CreateFromText("de", "ok2.txt"));
        Assert.Equal(["ok.txt", "ok2.txt"], batches.Single().Select(f => f.Name));
        Assert.Empty(cut.FindAll("[role=alert]"));

        // Cancel passes an empty batch to SelectedFiles and raises Cancelled once.
        cut.Find("button").Click();
        Assert.Empty(batches[1]);
        Assert.Equal(1, cancelled);
    }

    // Refusals (bad limits, a disabled upload)
    [Fact]
    public void FileUploadRefusesBadLimitsAndIgnoresDisabledSelection()
    {
        Assert.Throws<ArgumentOutOfRangeException>(() => Render<HiFileUpload>(p => p.Add(x => x.MaxFiles, 0)));
        var selected = 0;
        var cut = Render<HiFileUpload>(p => p.Add(x => x.Disabled, true).Add(x => x.SelectedFiles, _ => selected++));
        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText("a", "1.txt"));
        Assert.Equal(0, selected);
    }
}
