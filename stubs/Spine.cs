// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonGraphic with its AnimationState, tracks and events.
// Nothing is drawn. Every SkeletonGraphic uses the placeholder skeleton Resources "Spine/skeleton" (.json), written in a
// subset of Spine's own JSON export format:
//   {"skeleton":{"spine":"3.8","hash":...}, "bones":[{"name":"root"}], "events":{"end":{},"star1":{},...},
//    "animations":{"<name>":{"bones":{"root":{"rotate":[{"time":0,...},{"time":D,...}]}},
//                            "events":[{"time":t,"name":"<event>"}]}, ...}}
// Only animation names, event keys and times are read. An animation's Duration is, as in Spine, the largest "time"
// of any of its timelines (the placeholder uses one root "rotate" timeline to give it).
// The state advances on EngineHost.frameTick by Time.deltaTime while the SkeletonGraphic is active and
// enabled (as its Update would). Per track: Event at each event's time, Complete at the end of each loop, then the
// queued entry (AddAnimation with delay <= 0 starts when the previous entry completes). No mixing, no drawing.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; set; }
        internal readonly List<Event> events = new List<Event>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class SkeletonData
    {
        public readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        public Animation FindAnimation(string name) { return name != null && animations.TryGetValue(name, out var a) ? a : null; }

        public static SkeletonData FromJson(string json)
        {
            var data = new SkeletonData();
            var events = new Dictionary<string, EventData>();
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.TryGetProperty("events", out var evs))
                foreach (var e in evs.EnumerateObject()) events[e.Name] = new EventData(e.Name);
            foreach (var a in doc.RootElement.GetProperty("animations").EnumerateObject())
            {
                var anim = new Animation(a.Name, MaxTime(a.Value));
                if (a.Value.TryGetProperty("events", out var list))
                    foreach (var e in list.EnumerateArray())
                    {
                        string n = e.GetProperty("name").GetString();
                        if (!events.TryGetValue(n, out var ed)) throw new Exception("Event not found: " + n);
                        anim.events.Add(new Event(e.TryGetProperty("time", out var t) ? t.GetSingle() : 0, ed));
                    }
                anim.events.Sort((x, y) => x.Time.CompareTo(y.Time));
                data.animations[a.Name] = anim;
            }
            return data;
        }

        static float MaxTime(JsonElement e)
        {
            float max = 0;
            if (e.ValueKind == JsonValueKind.Object)
                foreach (var p in e.EnumerateObject())
                    max = Math.Max(max, p.Name == "time" && p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetSingle() : MaxTime(p.Value));
            else if (e.ValueKind == JsonValueKind.Array)
                foreach (var x in e.EnumerateArray()) max = Math.Max(max, MaxTime(x));
            return max;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public TrackEntry Next { get; internal set; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        /// <summary>
        /// Only Complete and Event are raised here. Spine's AnimationState also raises Start,
        /// Interrupt, End and Dispose, so handlers written for those have no counterpart, and no
        /// listener is told when an entry is replaced by SetAnimation or by the next queued entry.
        /// </summary>
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;
        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        Animation Find(string animationName)
        {
            var a = data.FindAnimation(animationName);
            if (a == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return a;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        void SetCurrent(int trackIndex, TrackEntry e)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = e;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { Animation = Find(animationName), Loop = loop, TrackIndex = trackIndex };
            SetCurrent(trackIndex, e);
            return e;
        }

        // 排在该轨道最后一个条目之后; delay <= 0 时从上一个条目完成时开始 (与 Spine 相同)
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var e = new TrackEntry { Animation = Find(animationName), Loop = loop, TrackIndex = trackIndex, Delay = delay };
            var last = GetCurrent(trackIndex);
            if (last == null) { SetCurrent(trackIndex, e); return e; }
            while (last.Next != null) last = last.Next;
            last.Next = e;
            // This matches Spine's AddAnimation start time, except that Spine then subtracts the
            // mix duration between the two animations, which this stub skips because it has no
            // mixing. For example, if the last entry loops a 2 s animation at TrackTime 3 with
            // delay 0, the delay is 0 + 2 × (1 + (int)(3 / 2)) = 4, the end of its second loop.
            if (delay <= 0)
            {
                float d = last.Animation.Duration;
                if (d == 0) e.Delay = last.TrackTime;
                else if (last.Loop) e.Delay = delay + d * (1 + (int)(last.TrackTime / d));
                else e.Delay = delay + Math.Max(d, last.TrackTime);
            }
            return e;
        }


        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float dt = delta;
                if (e.Delay > 0)
                {
                    e.Delay -= dt;
                    if (e.Delay > 0) continue;
                    dt = -e.Delay;
                    e.Delay = 0;
                }
                for (int guard = 0; e != null && guard < 1000; guard++)
                {
                    var next = e.Next;
                    float to = e.TrackTime + dt;
                    if (next != null && to >= next.Delay)
                    {
                        dt = to - next.Delay;
                        if (!Advance(e, Math.Max(e.TrackTime, next.Delay))) break;
                        next.Delay = 0;
                        SetCurrent(i, next);
                        e = next;
                        continue;
                    }
                    Advance(e, to);
                    break;
                }
            }
        }

        // 把条目推进到 to, 依次发出其间的事件与每圈结束的 Complete; 回调中换了动画则返回 false
        bool Advance(TrackEntry e, float to)
        {
            float from = e.TrackTime, d = e.Animation.Duration;
            e.TrackTime = to;
            int lastLoop = e.Loop && d > 0 ? (int)(to / d) : 0;
            for (int loop = e.Loop && d > 0 ? (int)(from / d) : 0; loop <= lastLoop; loop++)
            {
                float start = loop * d;
                foreach (var ev in e.Animation.events)
                {
                    float t = start + ev.Time;
                    if (t >= from && t < to) { Event?.Invoke(e, ev); if (GetCurrent(e.TrackIndex) != e) return false; }
                }
                float end = start + d;
                if (end <= to && (from < end || (d == 0 && from == 0 && to > 0)))
                {
                    Complete?.Invoke(e);
                    if (GetCurrent(e.TrackIndex) != e) return false;
                }
            }
            return true;
        }
    }
}

namespace Spine.Unity
{
    // Spine 的 Inspector 属性基类 (LanguageAttribute 继承它)
    public abstract class SpineAttributeBase : Attribute
    {
        public string dataField = "";
        public string startsWith = "";
        public bool includeNone = true;
        public bool fallbackToTextField = false;
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public const string skeletonPath = "Spine/skeleton";
        [NonSerialized] Spine.AnimationState state;

        static SkeletonData skeletonData;
        static readonly List<SkeletonGraphic> live = new List<SkeletonGraphic>();

        static SkeletonGraphic()
        {
            EngineHost.frameTick += Tick;
            EngineHost.onReset += () => { live.Clear(); skeletonData = null; };
        }

        public Spine.AnimationState AnimationState { get { Initialize(); return state; } }

        public void Initialize(bool overwrite = false)
        {
            if (state != null && !overwrite) return;
            if (skeletonData == null)
            {
                var asset = Resources.Load(skeletonPath, typeof(TextAsset)) as TextAsset;
                if (asset == null) throw new InvalidOperationException("Missing placeholder skeleton Resources/" + skeletonPath + ".json");
                skeletonData = SkeletonData.FromJson(asset.text);
            }
            state = new Spine.AnimationState(skeletonData);
            if (!live.Contains(this)) live.Add(this);
        }

        void Awake() { Initialize(); }

        // 相当于 SkeletonGraphic.Update: 只在物体激活且组件启用时推进
        static void Tick()
        {
            foreach (var g in live.ToArray())
            {
                if (!g) { live.Remove(g); continue; }
                if (g.isActiveAndEnabled) g.state.Update(Time.deltaTime);
            }
        }
    }
}
