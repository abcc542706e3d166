/*
 * Tests the core rules the components rely on, without rendering anything: URL scheme checks,
 * localized texts, chart data checks, grid query normalizing, tree limits, character counter
 * states, date and time conversion, and sign-in validation. Each check calls the static helper or
 * the model directly and compares the result with values worked out by hand, such as Berlin
 * offsets on both sides of a daylight-saving change. The localization check reads CoreText by
 * reflection, so a key counts only when a constant field of that name holds text and the service
 * returns that same text.
 */
using System.ComponentModel.DataAnnotations;
using LanbeZa.UI.Core.Localization;
using LanbeZa.UI.Core.Security;
using LanbeZa.UI.Core.Services;

namespace LanbeZa.UI.Blazor.Tests;

public class CoreRulesTests
{
    /// <summary>
    /// Berlin uses a one-hour offset in winter and a two-hour offset in summer, so the change days
    /// below give one skipped local hour and one repeated local hour.
    /// </summary>
    private const string Berlin = "Europe/Berlin";

    [Fact]
    public void UrlPolicyPassesOnlyAllowedSchemes()
    {
        // Relative paths, fragments, and http or https in any letter case pass both checks.
        foreach (var url in new[] { "/home", "orders/7?x=1", "#top", "https://example.com/a", "HTTP://example.com" })
            Assert.True(HiUrlPolicy.IsSafeLink(url) && HiUrlPolicy.IsSafeAsset(url), url);
        // Both checks refuse empty or blank input and script, data or vbscript schemes in any
        // case, including a scheme with leading space or a tab or newline inside it.
        foreach (var url in new[] { null, "", "  ", "javascript:alert(1)", "JavaScript:alert(1)", "  javascript:alert(1)",
                     "java\tscript:alert(1)", "java\nscript:alert(1)", "\njavascript:alert(1)", "data:text/html,<b>x</b>",
                     "DATA:image/svg+xml,<svg/>", "vbscript:msgbox(1)" })
            Assert.False(HiUrlPolicy.IsSafeLink(url) || HiUrlPolicy.IsSafeAsset(url), url);
        // mailto passes as a link but not as an asset.
        Assert.True(HiUrlPolicy.IsSafeLink("mailto:a@example.com"));
        Assert.False(HiUrlPolicy.IsSafeAsset("mailto:a@example.com"));
    }

    [Fact]
    public void LocalizationGivesTextForEveryKeyTheComponentsUse()
    {
        var service = new HiLocalizationService();
        // The error keys come from real conversions: a time in the skipped hour, a time in the
        // repeated hour, and an empty required value. The list therefore follows whatever keys
        // those cases produce.
        var errorKeys = new[]
        {
            HiDateTimeConversion.Resolve("2026-03-29T02:30", Berlin, null, 1, null, null, false).ErrorKey!,
            HiDateTimeConversion.Resolve("2026-10-25T02:30", Berlin, null, 1, null, null, false).ErrorKey!,
            HiDateTimeConversion.Resolve("", Berlin, null, 1, null, null, true).ErrorKey!,
        };
        var keys = ("ActionFailed Actions AdditionalMessages Back BreadcrumbAncestors Cancel CharacterLimitExceeded CharacterLimitNear " +
            "CharacterLimitWithin ChartData ChooseOffset Close Confirm ConfirmPassword Copied Copy CopyFailed Delete Dismiss EditorBold " +
            "EditorInvalid EditorItalic EditorList EditorUnavailable EditorUnderline Email Empty EmptyState Error ErrorState HidePassword " +
            "InvalidValue Label Language LoadFailed Loading MaintenanceState MarkRead Navigation NewPassword Next NextWeek NoData NoEvents " +
            "NotFound Notifications OfflineState Page Pagination Password Previous PreviousWeek Read Reference RememberMe ResetPassword " +
            "Retry Select SendReset SessionExpired ShowPassword SignIn Tenant ThemeDark ThemeLight ThemeSystem Today Total Unread " +
            "Unscheduled Username ValidationSummary VerificationCode WeekCalendar").Split(' ').Concat(errorKeys);
        foreach (var key in keys)
        {
            // A key missing from CoreText would come back as itself, so the text is checked against the field.
            var text = typeof(CoreText).GetField(key)?.GetRawConstantValue() as string;
            Assert.False(string.IsNullOrWhiteSpace(text), key);
            Assert.Equal(text, service.GetText(key));
        }
        // An unknown key comes back unchanged as itself.
        Assert.Equal("NoSuchKey", service.GetText("NoSuchKey"));
    }

    [Fact]
    public void ChartDataRefusesModelsItCannotShowAndTrimsLongerSeries()
    {
        // Builds a model with two labels and the given values as its one series.
        ChartModel Model(params double?[] values) => new() { Labels = ["a", "b"], Series = [new() { Label = "s", Values = values }] };
        var options = new HiChartOptions();
        // Fewer values than labels is refused, and so is NaN. A negative value is refused for a
        // pie but accepted for a bar, and a missing value passes for a pie.
        Assert.Throws<ArgumentException>(() => HiChartData.Validate(Model(1), options, HiChartKind.Bar));
        Assert.Throws<ArgumentException>(() => HiChartData.Validate(Model(1, double.NaN), options, HiChartKind.Line));
        Assert.Throws<ArgumentException>(() => HiChartData.Validate(Model(1, -2), options, HiChartKind.Pie));
        HiChartData.Validate(Model(1, -2), options, HiChartKind.Bar);
        HiChartData.Validate(Model(1, null), options, HiChartKind.Pie);
        // More values than labels passes Validate. Normalize then cuts the series back to the
        // label count, so 1, 2, 3 becomes 1, 2.
        var longer = Model(1, 2, 3);
        HiChartData.Validate(longer, options, HiChartKind.Line);
        Assert.Equal([1, 2], HiChartData.Normalize(longer).Series[0].Values);
    }

    [Fact]
    public void GridQueryNormalizesAndComparesByValue()
    {
        // A Page or PageSize below one is raised to one. A PageSize above the given maximum is cut
        // to it, and with no maximum passed, 500 becomes 100.
        var low = new GridQuery { Page = 0, PageSize = 0 }.Normalize(50);
        Assert.Equal((1, 1), (low.Page, low.PageSize));
        Assert.Equal(50, new GridQuery { Page = 3, PageSize = 500 }.Normalize(50).PageSize);
        Assert.Equal(100, new GridQuery { PageSize = 500 }.Normalize().PageSize);
        // A query already in range normalizes to an equal query.
        Assert.Equal(new GridQuery { Page = 3, PageSize = 20 }, new GridQuery { Page = 3, PageSize = 20 }.Normalize(50));
        GridQuery Query(string value) => new()
        {
            Sorts = new List<GridSort> { new() { Field = "name", Direction = HiSortDirection.Descending } },
            Filters = new List<GridFilter> { new() { Field = "state", Value = value } }
        };
        // Each call builds new lists, so these checks show that equality and hash code follow the
        // contents of Sorts and Filters, not the list instances.
        Assert.Equal(Query("open"), Query("open"));
        Assert.Equal(Query("open").GetHashCode(), Query("open").GetHashCode());
        Assert.NotEqual(Query("open"), Query("closed"));
        Assert.NotEqual(Query("open"), Query("open") with { Sorts = [] });
    }

    [Fact]
    public void PresentationTreeBoundsItemsPerLevelAndDepth()
    {
        HiKeyValueItem Chain(int depth) => new() { Key = "k" + depth, Children = depth > 1 ? [Chain(depth - 1)] : [] };
        // MaxItems plus five items, each with MaxItems plus one children, so both levels start
        // over the limit.
        var wide = Enumerable.Range(0, HiPresentationTree.MaxItems + 5)
            .Select(i => new HiKeyValueItem { Key = "k" + i, Children = Enumerable.Range(0, HiPresentationTree.MaxItems + 1).Select(j => new HiKeyValueItem { Key = "c" + j }).ToArray() })
            .ToArray();
        var limited = HiPresentationTree.Limit(wide);
        Assert.Equal(HiPresentationTree.MaxItems, limited.Count);
        Assert.All(limited, item => Assert.Equal(HiPresentationTree.MaxItems, item.Children.Count));
        var levels = 0;
        // A chain MaxDepth plus three deep is cut to MaxDepth levels. The loop counts levels by
        // following the first child until it reaches an empty level.
        for (var level = HiPresentationTree.Limit([Chain(HiPresentationTree.MaxDepth + 3)]); level.Count > 0; level = level[0].Children) levels++;
        Assert.Equal(HiPresentationTree.MaxDepth, levels);
    }

    [Fact]
    public void CharacterCounterStatesAndGuards()
    {
        // With a limit of 10 and a ratio of 0.9, the warning starts at 9 characters (10 × 0.9). So
        // 11 is an error, 9 and 10 warn, and 8 is within. A missing count or a missing limit gives
        // within.
        Assert.Equal("error", HiCharacterCounter.State(11, 10, 0.9m));
        Assert.Equal("warning", HiCharacterCounter.State(10, 10, 0.9m));
        Assert.Equal("warning", HiCharacterCounter.State(9, 10, 0.9m));
        Assert.Equal("within", HiCharacterCounter.State(8, 10, 0.9m));
        Assert.Equal("within", HiCharacterCounter.State(null, 10, 0.9m));
        Assert.Equal("within", HiCharacterCounter.State(50, null, 0.9m));
        // A negative count, a zero limit, or a ratio of zero or above one throws.
        Assert.ThrowsAny<ArgumentException>(() => HiCharacterCounter.State(-1, 10, 0.9m));
        Assert.ThrowsAny<ArgumentException>(() => HiCharacterCounter.State(1, 0, 0.9m));
        Assert.ThrowsAny<ArgumentException>(() => HiCharacterCounter.State(1, 10, 0m));
        Assert.ThrowsAny<ArgumentException>(() => HiCharacterCounter.State(1, 10, 1.5m));
    }

    [Fact]
    public void DateTimeConversionGuardsResolvesAndSpansWeeks()
    {
        var utc = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero);
        // An unknown zone id throws TimeZoneNotFoundException. A step of 0, or a minimum after the
        // maximum, throws an argument error.
        Assert.Throws<TimeZoneNotFoundException>(() => HiDateTimeConversion.Validate("Nowhere/Atlantis"));
        Assert.ThrowsAny<ArgumentException>(() => HiDateTimeConversion.Validate(Berlin, 0));
        Assert.ThrowsAny<ArgumentException>(() => HiDateTimeConversion.Validate(Berlin, 1, utc.AddHours(1), utc));
        HiDateTimeResolution Resolve(string? text, int? offset = null, int step = 1, DateTimeOffset? min = null, DateTimeOffset? max = null, bool required = false) =>
            HiDateTimeConversion.Resolve(text, Berlin, offset, step, min, max, required);

        // Empty text is valid and has no value. Once the field is required, blank text fails.
        Assert.True(Resolve("") is { IsValid: true, Value: null, ErrorKey: null });
        Assert.False(Resolve(" ", required: true).IsValid);
        // In Berlin the clocks jump from 2:00 to 3:00 on the spring change day, so 2:30 does not
        // exist there and resolves to no value with an error key.
        Assert.True(Resolve("2026-03-29T02:30") is { IsValid: false, Value: null, ErrorKey: not null });
        Assert.False(Resolve("not a time").IsValid);
        // On the autumn change day 2:30 occurs twice, first at +02:00 and then at +01:00. With no
        // offset, or with 30 minutes, which matches neither, the result asks the user to choose
        // one.
        var ambiguous = Resolve("2026-10-25T02:30");
        Assert.True(ambiguous is { IsValid: false, Value: null, ErrorKey: "ChooseOffset" });
        Assert.Equal([120, 60], ambiguous.Choices.Select(c => (int)c.Offset.TotalMinutes));
        Assert.Equal("ChooseOffset", Resolve("2026-10-25T02:30", 30).ErrorKey);
        // Each of the two real offsets picks its own instant and keeps the local hour at 2.
        foreach (var offset in new[] { 60, 120 })
            Assert.True(Resolve("2026-10-25T02:30", offset) is { IsValid: true, ErrorKey: null } r && r.Value!.Value.Offset == TimeSpan.FromMinutes(offset) && r.Value.Value.Hour == 2);
        // Summer time is +02:00, so 10:15 local resolves to 8:15 UTC and fits the 15-minute step,
        // while 10:20 does not fit that step.
        var summer = Resolve("2026-07-01T10:15", step: 15);
        Assert.True(summer.IsValid && summer.Value == new DateTimeOffset(2026, 7, 1, 8, 15, 0, TimeSpan.Zero));
        Assert.False(Resolve("2026-07-01T10:20", step: 15).IsValid);
        var at = summer.Value!.Value;
        // The min and max bounds are inclusive: the exact instant passes, and an instant one
        // minute past either bound fails.
        Assert.True(Resolve("2026-07-01T10:15", min: at, max: at).IsValid);
        Assert.False(Resolve("2026-07-01T10:15", min: at.AddMinutes(1)).IsValid);
        Assert.False(Resolve("2026-07-01T10:15", max: at.AddMinutes(-1)).IsValid);

        // WeekStart goes back to the given first weekday. A Sunday maps to the Monday six days
        // earlier, or to itself when weeks start on Sunday.
        Assert.Equal(new DateOnly(2026, 3, 23), HiDateTimeConversion.WeekStart(new DateOnly(2026, 3, 29), DayOfWeek.Monday));
        Assert.Equal(new DateOnly(2026, 3, 29), HiDateTimeConversion.WeekStart(new DateOnly(2026, 3, 29), DayOfWeek.Sunday));
        // The Berlin week runs from Monday midnight at +01:00 to the next Monday midnight at
        // +02:00. That span is 167 hours because the spring change falls inside it and drops an
        // hour.
        var (start, end) = HiDateTimeConversion.WeekRange(new DateOnly(2026, 3, 25), Berlin, DayOfWeek.Monday);
        Assert.Equal(new DateTimeOffset(2026, 3, 23, 0, 0, 0, TimeSpan.FromHours(1)), start);
        Assert.Equal(new DateTimeOffset(2026, 3, 30, 0, 0, 0, TimeSpan.FromHours(2)), end);
        Assert.Equal(start, end.AddHours(-167));
    }

    [Fact]
    public void SignInValidationAnnotationsAndClearingSecrets()
    {
        // Collects the member names of the failed results in sorted order, so each assertion
        // compares a plain list.
        string[] Members(HiSignInModel model, HiSignInStep step, HiSignInIdentifierKind kind = HiSignInIdentifierKind.Email, HiTotpMode mode = default) =>
            HiSignInValidation.Validate(model, kind, mode, step).SelectMany(r => r.MemberNames).Order().ToArray();
        // An empty model misses both Identifier and Password. A non-email identifier fails for the
        // Email kind, while a short one passes for Username. MustSetup asks for a TotpCode even on
        // the credentials step.
        Assert.Equal(["Identifier", "Password"], Members(new(), HiSignInStep.Credentials));
        Assert.Equal(["Identifier"], Members(new() { Identifier = "not-an-email", Password = "p" }, HiSignInStep.Credentials));
        Assert.Empty(Members(new() { Identifier = "jo", Password = "p" }, HiSignInStep.Credentials, HiSignInIdentifierKind.Username));
        Assert.Equal(["TotpCode"], Members(new() { Identifier = "a@example.com", Password = "p" }, HiSignInStep.Credentials, mode: HiTotpMode.MustSetup));
        // On the TOTP step a missing code fails, a code containing a letter fails, and 123456
        // passes.
        Assert.Equal(["TotpCode"], Members(new(), HiSignInStep.VerifyTotp));
        Assert.Equal(["TotpCode"], Members(new() { TotpCode = "12a456" }, HiSignInStep.VerifyTotp));
        Assert.Empty(Members(new() { TotpCode = "123456" }, HiSignInStep.VerifyTotp));
        // An undefined identifier kind throws. ToList forces the result to run, so even a lazily
        // built result throws inside the assertion.
        Assert.ThrowsAny<ArgumentException>(() => HiSignInValidation.Validate(new(), (HiSignInIdentifierKind)99, default, default).ToList());

        string[] Annotated(object model)
        {
            var results = new List<ValidationResult>();
            // Passing true checks every validation attribute, not only Required ones.
            Validator.TryValidateObject(model, new ValidationContext(model), results, true);
            return results.SelectMany(r => r.MemberNames).Order().ToArray();
        }
        Assert.Equal(["Email", "Password"], Annotated(new HiLoginModel()));
        Assert.Equal(["Email"], Annotated(new HiLoginModel { Email = "nope", Password = "p" }));
        Assert.Empty(Annotated(new HiLoginModel { Email = "a@example.com", Password = "p" }));
        // The reset model flags a ConfirmPassword that differs from Password.
        Assert.Equal(["ConfirmPassword"], Annotated(new HiResetPasswordModel { Password = "secret1", ConfirmPassword = "secret2" }));
        Assert.Empty(Annotated(new HiResetPasswordModel { Password = "secret1", ConfirmPassword = "secret1" }));

        var model = new HiSignInModel { Identifier = "a@example.com", Password = "p", TotpCode = "123456", RememberMe = true };
        // ClearCredentials empties Password and TotpCode but keeps Identifier and RememberMe. The
        // submission record clears its two secrets the same way.
        model.ClearCredentials();
        Assert.True(model is { Password: "", TotpCode: "", Identifier: "a@example.com", RememberMe: true });
        var submission = new HiSignInSubmission("p", "123456") { Identifier = "a@example.com" };
        Assert.Equal(("p", "123456"), (submission.Password, submission.TotpCode));
        submission.ClearCredentials();
        Assert.Equal(("", ""), (submission.Password, submission.TotpCode));
    }
}
