// Stand-in for 2D Toolkit's sprite animator, clip and frame (headless: clips of fixed length made by name, see README).
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
    public string eventInfo = string.Empty;
    public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name;
    public float fps;
    public WrapMode wrapMode;
    public tk2dSpriteAnimationFrame[] frames;

    public tk2dSpriteAnimationFrame GetFrame(int frame)
    {
        return frames[frame];
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    // Every clip is made on demand: CLIP_FRAMES frames over CLIP_LENGTH seconds of Time.deltaTime.
    public const int CLIP_FRAMES = 6;
    public const float CLIP_LENGTH = 0.5f;
    const float EPSILON = 0.0001f;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
    tk2dSpriteAnimationClip currentClip;
    float clipTime;
    int lastFrame;
    int playCount;
    bool playing;
    bool paused;

    // Clips named like idle/move/walk/run loop; the others play once. An "attack" clip's middle frame carries the "attack" event.
    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        for (int i = 0; i < clips.Count; i++)
        {
            if (clips[i].name == name)
            {
                return clips[i];
            }
        }

        // An unknown name makes a new clip here; 2D Toolkit returns null.
        string lower = name.ToLowerInvariant();
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        clip.fps = CLIP_FRAMES / CLIP_LENGTH;
        bool loop = lower.Contains("idle") || lower.Contains("move") || lower.Contains("walk") || lower.Contains("run");
        clip.wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
        clip.frames = new tk2dSpriteAnimationFrame[CLIP_FRAMES];
        for (int i = 0; i < CLIP_FRAMES; i++)
        {
            clip.frames[i] = new tk2dSpriteAnimationFrame();
        }
        if (lower.Contains("attack"))
        {
            clip.frames[CLIP_FRAMES / 2].eventInfo = "attack";
            clip.frames[CLIP_FRAMES / 2].triggerEvent = true;
        }
        clips.Add(clip);
        return clip;
    }

    // Starts the clip from its first frame; a looping clip that is already playing goes on.
    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = GetClipByName(name);
        if (playing && clip == currentClip && clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
        {
            paused = false;
            return;
        }
        currentClip = clip;
        clipTime = 0f;
        lastFrame = -1;
        playing = true;
        paused = false;
        playCount++;
    }

    public void Stop()
    {
        playing = false;
    }

    public void Pause()
    {
        paused = true;
    }

    public void Resume()
    {
        paused = false;
    }

    // Fires the events of the frames passed this frame, then completes a clip that played once.
    void Update()
    {
        if (!playing || paused)
        {
            return;
        }

        tk2dSpriteAnimationClip clip = currentClip;
        int count = clip.frames.Length;
        bool loop = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop;
        int startPlayCount = playCount;
        clipTime += Time.deltaTime;
        int frame = (int)((clipTime + EPSILON) * clip.fps);
        if (!loop)
        {
            frame = Mathf.Min(frame, count - 1);
        }

        while (lastFrame < frame)
        {
            lastFrame++;
            int index = lastFrame % count;
            if (clip.frames[index].triggerEvent && AnimationEventTriggered != null)
            {
                AnimationEventTriggered(this, clip, index);
                if (startPlayCount != playCount || !playing)
                {
                    return;
                }
            }
        }

        if (!loop && clipTime + EPSILON >= count / clip.fps)
        {
            playing = false;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, clip);
            }
        }
    }
}
