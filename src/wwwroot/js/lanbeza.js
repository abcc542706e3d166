// LanbeZa UI browser module, loaded by the components as
// _content/LanbeZa.UI.Assets/js/lanbeza.js. Plain ES module, no dependencies, no build step.
// Arguments arrive from .NET as camelCase JSON; controllers are plain objects whose methods
// .NET invokes by name; callbacks go through ref.invokeMethodAsync.

const $ = (id) => document.getElementById(id);
// A lost circuit or disposed reference rejects; there is nobody left to tell, so it is swallowed.
const call = (ref, name, ...args) => ref.invokeMethodAsync(name, ...args).catch(() => {});

export function focusElement(id) { $(id)?.focus(); }

export async function copyText(text) {
  try {
    await navigator.clipboard.writeText(text ?? "");
    return true;
  } catch {
    // Fallback for insecure contexts or a refused permission.
    const area = Object.assign(document.createElement("textarea"), { value: text ?? "", readOnly: true });
    const focused = document.activeElement;
    area.style.cssText = "position:fixed;top:-1000px;opacity:0";
    document.body.append(area);
    area.select();
    try { return document.execCommand("copy"); } catch { return false; } finally { area.remove(); focused?.focus?.(); }
  }
}

export function setTheme(theme) {
  if (!["light", "dark", "system"].includes(theme)) return;
  const root = document.documentElement;
  root.dataset.theme = theme;
  root.style.colorScheme = theme === "system" ? "light dark" : theme;
}

export function createDialog(id, ref) {
  const el = $(id);
  let open = false, busy = false;
  // Escape raises cancel; the dialog stays open until .NET answers with update(false).
  function onCancel(e) { e.preventDefault(); if (!busy) call(ref, "DismissAsync"); }
  // The browser may still close it (e.g. repeated Escape without user activation): report that,
  // or reopen it while busy, since .NET ignores dismissal then.
  function onClose() { if (open) busy ? setTimeout(reopen) : call(ref, "DismissAsync"); }
  function reopen() { if (open && !el.open && el.isConnected) el.showModal(); }
  el.addEventListener("cancel", onCancel);
  el.addEventListener("close", onClose);
  return {
    update(isOpen, isBusy) {
      open = isOpen; busy = isBusy;
      if (open && !el.open) el.showModal();
      else if (!open && el.open) el.close();
    },
    dispose() {
      el.removeEventListener("cancel", onCancel);
      el.removeEventListener("close", onClose);
      open = false;
      if (el.open) el.close();
    },
  };
}

export function createPopover(id, ref, placement) {
  const el = $(id + "-content"), trigger = $(id + "-trigger");
  let open = false;
  function place() {
    if (!trigger || !el.matches(":popover-open")) return;
    const t = trigger.getBoundingClientRect(), p = el.getBoundingClientRect(), gap = 4;
    const pos = {
      top: [t.left, t.top - p.height - gap], bottom: [t.left, t.bottom + gap],
      start: [t.left - p.width - gap, t.top], left: [t.left - p.width - gap, t.top],
      end: [t.right + gap, t.top], right: [t.right + gap, t.top],
    }[placement] ?? [t.left, t.bottom + gap];
    Object.assign(el.style, { position: "fixed", inset: "auto", margin: "0",
      left: Math.max(0, pos[0]) + "px", top: Math.max(0, pos[1]) + "px" });
  }
  // Light dismiss and the trigger button toggle the popover natively; only real changes are reported.
  function onToggle(e) {
    const now = e.newState === "open";
    if (now) place();
    if (now !== open) { open = now; call(ref, "ToggledAsync", now); }
  }
  el.addEventListener("toggle", onToggle);
  window.addEventListener("resize", place);
  window.addEventListener("scroll", place, true);
  return {
    update(isOpen) {
      open = isOpen;
      const shown = el.matches(":popover-open");
      if (open && !shown) { el.showPopover(); place(); }
      else if (!open && shown) el.hidePopover();
    },
    destroy() {
      el.removeEventListener("toggle", onToggle);
      window.removeEventListener("resize", place);
      window.removeEventListener("scroll", place, true);
    },
  };
}

export function observeDismiss(id, ref) {
  const el = $(id);
  const visible = () => $(id + "-tip")?.hidden === false;
  // Escape inside the wrapper is already handled by .NET (its onkeydown), so only outside keys count.
  function onKey(e) { if (e.key === "Escape" && !el.contains(e.target) && visible()) call(ref, "DismissAsync"); }
  function onPointer(e) { if (!el.contains(e.target) && visible()) call(ref, "DismissAsync"); }
  document.addEventListener("keydown", onKey);
  document.addEventListener("pointerdown", onPointer);
  return {
    dispose() {
      document.removeEventListener("keydown", onKey);
      document.removeEventListener("pointerdown", onPointer);
    },
  };
}

export function observeToastFocus(id, ref) {
  const el = $(id);
  let inside = false;
  const report = (now) => { if (now !== inside) { inside = now; call(ref, "FocusChangedAsync", now); } };
  function onIn() { report(true); }
  function onOut(e) { report(el.contains(e.relatedTarget)); }
  el.addEventListener("focusin", onIn);
  el.addEventListener("focusout", onOut);
  return {
    dispose() {
      el.removeEventListener("focusin", onIn);
      el.removeEventListener("focusout", onOut);
    },
  };
}

export function createCombobox(id, ref) {
  const root = $(id + "-root"), input = $(id);
  let pressing = false; // a press inside the root must not dismiss before its click lands
  function onDocPointer(e) {
    if (root.contains(e.target)) { pressing = true; return; }
    if ($(id + "-list")) call(ref, "DismissAsync");
  }
  function onPointerEnd() { pressing = false; }
  function onFocusOut(e) {
    if (!pressing && !root.contains(e.relatedTarget)) call(ref, "DismissAsync");
  }
  // Enter on an active option only picks it (.NET's onkeydown); it must not submit a form.
  function onKey(e) {
    if (e.key === "Enter" && $(id + "-list") && input.getAttribute("aria-activedescendant")) e.preventDefault();
  }
  document.addEventListener("pointerdown", onDocPointer);
  document.addEventListener("pointerup", onPointerEnd);
  root.addEventListener("focusout", onFocusOut);
  input.addEventListener("keydown", onKey);
  return {
    destroy() {
      document.removeEventListener("pointerdown", onDocPointer);
      document.removeEventListener("pointerup", onPointerEnd);
      root.removeEventListener("focusout", onFocusOut);
      input.removeEventListener("keydown", onKey);
    },
  };
}

export function createSplitPanel(id, ref) {
  // The separator is the unnamed role="separator" child; .NET handles no keys on it, so this does.
  // Size is the master pane's share in percent (20..80), measured from the master's side.
  const root = $(id), sep = root.querySelector(":scope > .hi-split-separator");
  const master = $(id + "-master"), detail = $(id + "-detail");
  const clamp = (v) => Math.min(80, Math.max(20, Math.round(v * 10) / 10));
  let size = 40, dragging = false;
  const masterFirst = () => master.getBoundingClientRect().left <= detail.getBoundingClientRect().left;
  function apply(v) {
    size = v; root.style.setProperty("--hi-split-size", v + "%"); sep.setAttribute("aria-valuenow", String(v));
  }
  function onDown(e) {
    if (e.button !== 0) return;
    dragging = true; sep.setPointerCapture(e.pointerId); e.preventDefault();
  }
  function onMove(e) {
    if (!dragging) return;
    const r = root.getBoundingClientRect();
    const x = masterFirst() ? e.clientX - r.left : r.right - e.clientX;
    apply(clamp((x / r.width) * 100));
  }
  function onUp() { if (dragging) { dragging = false; call(ref, "ResizedAsync", size); } }
  function onKey(e) {
    const step = e.shiftKey ? 10 : 5, dir = masterFirst() ? 1 : -1;
    const next = { ArrowLeft: size - step * dir, ArrowRight: size + step * dir,
      ArrowUp: size + step, ArrowDown: size - step, Home: 20, End: 80 }[e.key];
    if (next === undefined) return;
    e.preventDefault(); apply(clamp(next)); call(ref, "ResizedAsync", size);
  }
  sep.addEventListener("pointerdown", onDown);
  sep.addEventListener("pointermove", onMove);
  sep.addEventListener("pointerup", onUp);
  sep.addEventListener("pointercancel", onUp);
  sep.addEventListener("keydown", onKey);
  return {
    // Open is already reflected by the is-detail-open class that .NET renders.
    update(newSize, open) {
      if (!dragging && Number.isFinite(newSize)) apply(clamp(newSize));
    },
    destroy() {
      sep.removeEventListener("pointerdown", onDown);
      sep.removeEventListener("pointermove", onMove);
      sep.removeEventListener("pointerup", onUp);
      sep.removeEventListener("pointercancel", onUp);
      sep.removeEventListener("keydown", onKey);
    },
  };
}

export function createTreeView(id) {
  // .NET moves the active node on these keys; this only stops the page from scrolling too.
  const el = $(id), keys = ["ArrowUp", "ArrowDown", "ArrowLeft", "ArrowRight", "Home", "End", " "];
  function onKey(e) {
    if (keys.includes(e.key) && e.target.closest?.('[role="treeitem"]')) e.preventDefault();
  }
  el.addEventListener("keydown", onKey);
  return { destroy() { el.removeEventListener("keydown", onKey); } };
}

export function createEditor(id, kind, ref) {
  // No Monaco or CodeMirror is bundled: both kinds ("code" and "rich") get a plain textarea of
  // their own in #{id}-surface, and "enhance" has no effect. .NET renders the fallback textarea
  // #{id} with the value on every render; it stays the named form input, hidden, so that a render
  // never overwrites newer typing.
  const fallback = $(id), surface = $(id + "-surface"), label = fallback.labels[0];
  const root = $(id + "-root"), feedback = root.querySelector(".hi-editor-feedback");
  if (label && !label.id) label.id = id + "-label";
  const el = Object.assign(document.createElement("textarea"),
    { className: "hi-input", rows: fallback.rows, maxLength: fallback.maxLength, value: fallback.value });
  if (label) el.setAttribute("aria-labelledby", label.id);
  if (kind === "code") el.spellcheck = false;
  surface.append(el);
  surface.hidden = false;
  fallback.hidden = true;
  // The rich kind is typed as plain text, and its status line says so.
  if (kind === "rich") feedback.textContent = root.dataset.hiEditorUnavailable;
  let shown = null; // what the status line showed before the fallback was reported invalid
  function onInvalid() {
    // The browser cannot show its message on the hidden fallback, so the status line does.
    shown ??= feedback.textContent;
    feedback.textContent = root.dataset.hiEditorInvalid;
    el.focus();
  }
  fallback.addEventListener("invalid", onInvalid);
  const sent = []; // values reported, in order, whose echo from .NET has not come back yet
  let last = null; // the value .NET pushed last
  function onInput() {
    if (shown !== null) { feedback.textContent = shown; shown = null; }
    sent.push(el.value);
    if (sent.length > 50) sent.shift();
    call(ref, "EditedAsync", el.value);
  }
  el.addEventListener("input", onInput);
  return {
    update(value, readOnly, disabled, language, enhance) {
      // Echoes come back in order, so one drops it and every earlier value still waiting. A render
      // for any other reason repeats the value .NET pushed last, and typing newer than that stays.
      // Only a value that .NET changed, to one the editor did not send, is written, and the echoes
      // still waiting are then forgotten.
      const echo = sent.indexOf(value);
      if (echo >= 0) sent.splice(0, echo + 1);
      else if (value !== last && value !== el.value) { el.value = value; sent.length = 0; }
      last = value;
      el.readOnly = readOnly; el.disabled = disabled; el.dataset.hiLanguage = language ?? "text";
      // The hint and errors that describe the fallback describe the editor's own textarea.
      const described = fallback.getAttribute("aria-describedby");
      if (described) el.setAttribute("aria-describedby", described);
      else el.removeAttribute("aria-describedby");
    },
    destroy() { el.removeEventListener("input", onInput); fallback.removeEventListener("invalid", onInvalid); el.remove(); },
  };
}

// ---- charts -------------------------------------------------------------------------------
const PALETTE = ["#2563eb", "#16a34a", "#ea580c", "#9333ea", "#dc2626", "#0891b2", "#ca8a04", "#db2777"];
const color = (i) => PALETTE[i % PALETTE.length];
const nums = (data) => (data?.series ?? []).flatMap((s) => s.values ?? []).filter(Number.isFinite);

function formatValue(v, format) {
  const m = /^([NFP])(\d+)$/i.exec(format ?? "");
  const digits = m ? { minimumFractionDigits: +m[2], maximumFractionDigits: +m[2] } : {};
  return m?.[1].toUpperCase() === "P"
    ? (v * 100).toLocaleString(undefined, digits) + " %"
    : v.toLocaleString(undefined, digits);
}

function drawLines(ctx, w, h, data, { pad = 24, axes = true, area = false, only = null } = {}) {
  const all = nums(data), n = data.labels?.length ?? 0;
  if (!all.length || !n) return;
  const min = Math.min(0, ...all), max = Math.max(...all), span = max - min || 1;
  const x = (i) => pad + (n === 1 ? (w - 2 * pad) / 2 : (i * (w - 2 * pad)) / (n - 1));
  const y = (v) => h - pad - ((v - min) / span) * (h - 2 * pad);
  if (axes) {
    ctx.strokeStyle = ctx.fillStyle;
    ctx.beginPath(); ctx.moveTo(pad, pad); ctx.lineTo(pad, h - pad); ctx.lineTo(w - pad, h - pad); ctx.stroke();
  }
  (only ? data.series.slice(0, only) : data.series).forEach((s, si) => {
    ctx.strokeStyle = ctx.fillStyle = color(si); ctx.lineWidth = 2; ctx.beginPath();
    let drawing = false; // a null value breaks the line
    s.values.forEach((v, i) => {
      if (!Number.isFinite(v)) { drawing = false; return; }
      drawing ? ctx.lineTo(x(i), y(v)) : ctx.moveTo(x(i), y(v));
      if (n === 1 || !drawing) ctx.fillRect(x(i) - 1.5, y(v) - 1.5, 3, 3);
      drawing = true;
    });
    ctx.stroke();
    if (area) {
      ctx.globalAlpha = 0.15;
      s.values.forEach((v, i) => {
        const next = s.values[i + 1];
        if (Number.isFinite(v) && Number.isFinite(next)) {
          ctx.beginPath(); ctx.moveTo(x(i), y(min)); ctx.lineTo(x(i), y(v));
          ctx.lineTo(x(i + 1), y(next)); ctx.lineTo(x(i + 1), y(min)); ctx.fill();
        }
      });
      ctx.globalAlpha = 1;
    }
  });
}

function drawBars(ctx, w, h, data, pad = 24) {
  const all = nums(data), n = data.labels?.length ?? 0, k = data.series.length;
  if (!all.length || !n) return;
  const min = Math.min(0, ...all), max = Math.max(0, ...all), span = max - min || 1;
  const y = (v) => h - pad - ((v - min) / span) * (h - 2 * pad);
  const group = (w - 2 * pad) / n, bar = (group * 0.8) / k;
  data.series.forEach((s, si) => {
    ctx.fillStyle = color(si);
    s.values.forEach((v, i) => {
      if (!Number.isFinite(v)) return;
      const top = Math.min(y(v), y(0));
      ctx.fillRect(pad + i * group + group * 0.1 + si * bar, top, bar - 1, Math.abs(y(v) - y(0)) || 1);
    });
  });
}

function drawPie(ctx, w, h, data, hole) {
  const values = (data.series[0]?.values ?? []).map((v) => (Number.isFinite(v) && v > 0 ? v : 0));
  const total = values.reduce((a, b) => a + b, 0);
  if (!total) return;
  const cx = w / 2, cy = h / 2, r = Math.min(w, h) / 2 - 4;
  let start = -Math.PI / 2;
  values.forEach((v, i) => {
    const end = start + (v / total) * Math.PI * 2;
    ctx.fillStyle = color(i);
    ctx.beginPath(); ctx.moveTo(cx, cy); ctx.arc(cx, cy, r, start, end); ctx.closePath(); ctx.fill();
    start = end;
  });
  if (hole) {
    ctx.globalCompositeOperation = "destination-out";
    ctx.beginPath(); ctx.arc(cx, cy, r * 0.55, 0, Math.PI * 2); ctx.fill();
    ctx.globalCompositeOperation = "source-over";
  }
}

function drawGauge(ctx, w, h, data, text) {
  const v = data.series[0]?.values?.find(Number.isFinite);
  const min = 0, max = 100;
  const cx = w / 2, cy = h * 0.6, r = Math.max(4, Math.min(w / 2, h * 0.55) - 10);
  const from = Math.PI * 0.75, sweep = Math.PI * 1.5;
  ctx.lineWidth = Math.max(4, r * 0.2); ctx.lineCap = "round";
  ctx.strokeStyle = "rgba(128,128,128,0.25)";
  ctx.beginPath(); ctx.arc(cx, cy, r, from, from + sweep); ctx.stroke();
  if (v === undefined) return;
  const share = Math.min(1, Math.max(0, (v - min) / (max - min || 1)));
  ctx.strokeStyle = color(0);
  ctx.beginPath(); ctx.arc(cx, cy, r, from, from + sweep * share); ctx.stroke();
  ctx.fillStyle = text; ctx.textAlign = "center"; ctx.textBaseline = "middle"; ctx.font = `${Math.round(r * 0.35)}px sans-serif`;
  ctx.fillText(formatValue(v, data.format) + (data.unit ? " " + data.unit : ""), cx, cy);
}

function drawHeatmap(ctx, w, h, data) {
  const all = nums(data), rows = data.series.length, cols = data.labels?.length ?? 0;
  if (!all.length || !cols) return;
  const min = Math.min(...all), span = Math.max(...all) - min || 1;
  const cw = w / cols, ch = h / rows;
  ctx.fillStyle = color(0);
  data.series.forEach((s, r) => s.values.forEach((v, c) => {
    if (c >= cols) return;
    ctx.globalAlpha = Number.isFinite(v) ? 0.15 + 0.85 * ((v - min) / span) : 0.04;
    ctx.fillRect(c * cw + 1, r * ch + 1, cw - 2, ch - 2);
  }));
  ctx.globalAlpha = 1;
}

// The options (HiChartOptions) carry nothing that the drawings read.
export function createChart(canvasId, kind, data) {
  const canvas = $(canvasId), ctx = canvas.getContext("2d");
  // The canvas fills its wrapper's width; its CSS height at creation (default 150px) is kept.
  if (!canvas.style.height) canvas.style.height = (canvas.clientHeight || 150) + "px";
  if (!canvas.style.width) canvas.style.width = "100%";
  function draw() {
    const dpr = window.devicePixelRatio || 1, w = canvas.clientWidth || 300, h = canvas.clientHeight || 150;
    canvas.width = Math.round(w * dpr); canvas.height = Math.round(h * dpr);
    ctx.setTransform(dpr, 0, 0, dpr, 0, 0);
    ctx.clearRect(0, 0, w, h);
    const text = getComputedStyle(canvas).color || "#333";
    ctx.fillStyle = text;
    if (!data?.series?.length) return;
    switch (kind) {
      case "line": return drawLines(ctx, w, h, data);
      case "timeseries": return drawLines(ctx, w, h, data, { area: true });
      case "sparkline": return drawLines(ctx, w, h, data, { pad: 3, axes: false, only: 1 });
      case "bar": return drawBars(ctx, w, h, data);
      case "pie": return drawPie(ctx, w, h, data, false);
      case "doughnut": return drawPie(ctx, w, h, data, true);
      case "gauge": return drawGauge(ctx, w, h, data, text);
      case "heatmap": return drawHeatmap(ctx, w, h, data);
    }
  }
  let lastWidth = canvas.clientWidth;
  const resize = new ResizeObserver(() => {
    if (canvas.clientWidth !== lastWidth) { lastWidth = canvas.clientWidth; draw(); }
  });
  resize.observe(canvas);
  draw();
  return {
    update(newData) { data = newData; draw(); },
    destroy() { resize.disconnect(); },
  };
}
