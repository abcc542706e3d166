/*
 * Edits a nullable DateTimeOffset as local wall-clock text in the zone named by TimeZoneId, plus
 * an optional UTC offset in minutes that picks between choices. OnParametersSet rebuilds the text
 * and offset from Value only when the value or zone changes, so text the user is still typing
 * survives re-renders. EditAsync and ChooseAsync update that state and call CommitAsync.
 * CommitAsync resolves the state through HiDateTimeConversion.Resolve, writes any error into the
 * EditContext's message store and pushes valid or cleared values to the parent. Disposal removes
 * this field's messages and its validation handler.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using LanbeZa.UI.Core.Models;
using LanbeZa.UI.Core.Services;
using System.Globalization;

namespace LanbeZa.UI.Blazor.Components;

/// <summary>A time-zone aware date/time picker with explicit offset choices for ambiguous local times.</summary>
public partial class HiDateTimePicker : HiFieldBase<DateTimeOffset?>
{
    [Parameter]
    public string TimeZoneId { get; set; } = "UTC";

    [Parameter]
    public int MinuteStep { get; set; } = 1;

    [Parameter]
    public DateTimeOffset? Min { get; set; }

    [Parameter]
    public DateTimeOffset? Max { get; set; }

    /// <summary>
    /// Distinct drops the picker error if Messages already holds the same text.
    /// </summary>
    private IEnumerable<string> PickerMessages =>
        Messages.Concat(_error == null ? [] : [_error]).Distinct();

    /// <summary>
    /// Lists the ids of the hint, error and zone elements; the zone id is always included.
    /// </summary>
    private string PickerDescriptions => string.Join(
        " ",
        new[]
        {
            Hint == null ? null : Id + "-hint",
            PickerMessages.Any() ? Id + "-errors" : null,
            Id + "-zone"
        });

    /// <summary>
    /// Passes step 1 and no bounds, so only the zone affects the zone passed to ConvertTime; the
    /// result is the offset in effect at Value, such as "-05:00".
    /// </summary>
    private string OffsetText => Value is { } value
        ? TimeZoneInfo.ConvertTime(
                value,
                HiDateTimeConversion.Validate(TimeZoneId, 1, null, null))
            .ToString(
                "zzz",
                CultureInfo.InvariantCulture)
        : string.Empty;

    /// <summary>
    /// Offsets the current local time can resolve to; Resolve supplies them on each validation.
    /// </summary>
    private IReadOnlyList<DateTimeOffset> _choices = [];
    private string? _buffer;
    private int? _offset;
    /// <summary>
    /// Last Value this component saw or pushed, used to tell an outside change from its own commit.
    /// </summary>
    private DateTimeOffset? _previous;
    private string? _previousZone;
    private ValidationMessageStore? _validation;
    private string? _error;
    private bool _initialized;

    protected override void OnParametersSet()
    {
        base.OnParametersSet();
        var zoneReference = HiDateTimeConversion.Validate(
            TimeZoneId,
            MinuteStep,
            Min,
            Max);
        // The null check keeps the store and the event subscription to one each across parameter
        // sets.
        if (EditContext != null && _validation == null)
        {
            _validation = new ValidationMessageStore(EditContext);
            EditContext.OnValidationRequested += ValidateRequested;
        }

        // Example: Value 12:00+00:00 in a zone at -05:00 gives buffer "…T07:00" and _offset -300.
        if (!_initialized || Value != _previous
            || _previousZone != TimeZoneId)
        {
            _buffer = Value is { } value
                ? TimeZoneInfo.ConvertTime(value, zoneReference).ToString(
                    "yyyy-MM-dd'T'HH:mm", CultureInfo.InvariantCulture)
                : null;
            _offset = Value is { } converted
                ? (int)TimeZoneInfo.ConvertTime(converted, zoneReference).Offset.TotalMinutes
                : null;
            _previous = Value;
            _previousZone = TimeZoneId;
            _initialized = true;
        }
        ValidateBuffer();
    }

    private void ValidateRequested(object? sender, ValidationRequestedEventArgs args) => ValidateBuffer();

    private HiDateTimeResolution ValidateBuffer()
    {
        var result = HiDateTimeConversion.Resolve(
            _buffer,
            TimeZoneId,
            _offset,
            MinuteStep,
            Min,
            Max,
            Required);
        _choices = result.Choices;
        // ErrorKey is turned into display text through Text.
        _error = result.ErrorKey == null ? null : Text(result.ErrorKey);
        // Clearing first keeps at most one message for this field in the store.
        _validation?.Clear(FieldIdentifier);
        if (_error != null) _validation?.Add(FieldIdentifier, _error);
        EditContext?.NotifyValidationStateChanged();
        return result;
    }

    private async Task EditAsync(string? value)
    {
        if (Disabled || ReadOnly) return;
        _buffer = value;
        // A new local time drops the earlier offset choice, so it is not reused for a different
        // time.
        _offset = null;
        await CommitAsync();
    }

    private async Task ChooseAsync(ChangeEventArgs args)
    {
        if (Disabled || ReadOnly)
            return;

        // Text that does not parse as an invariant integer sets no offset.
        _offset = int.TryParse(
            args.Value?.ToString(),
            NumberStyles.Integer,
            CultureInfo.InvariantCulture,
            out var value)
            ? value
            : null;
        await CommitAsync();
    }

    private async Task CommitAsync()
    {
        var result = ValidateBuffer();
        EditContext?.NotifyFieldChanged(FieldIdentifier);
        // Invalid text that is not empty stays in the box without touching the bound value; an
        // empty box still pushes result.Value.
        if (!result.IsValid && !string.IsNullOrEmpty(_buffer)) return;

        CurrentValue = result.Value;
        // Recording the pushed value keeps the next OnParametersSet from rebuilding the buffer.
        _previous = CurrentValue;
        await Changed.InvokeAsync(CurrentValue);
    }

    protected override bool TryParseValueFromString(
        string? value,
        out DateTimeOffset? result,
        [NotNullWhen(false)] out string? validationErrorMessage)
    {
        // Uses the same rules and current offset choice as ValidateBuffer, but leaves the message
        // store unchanged.
        var outcome = HiDateTimeConversion.Resolve(
            value,
            TimeZoneId,
            _offset,
            MinuteStep,
            Min,
            Max,
            Required);
        result = outcome.Value;
        validationErrorMessage = outcome.ErrorKey == null
            ? null
            : Text(outcome.ErrorKey);
        return outcome.IsValid;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && EditContext != null)
        {
            // Unsubscribing and clearing stop this field's messages from lingering in a shared
            // EditContext.
            EditContext.OnValidationRequested -= ValidateRequested;
            _validation?.Clear();
            EditContext.NotifyValidationStateChanged();
        }

        base.Dispose(disposing);
    }
}
