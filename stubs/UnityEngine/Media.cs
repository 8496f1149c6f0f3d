// Stand-in for UnityEngine (Unity engine): Camera, Animator, AudioSource, ParticleSystem and renderers.
// They keep what is set on them and draw or play nothing.
namespace UnityEngine;

public class Camera : Behaviour
{
    /// <summary>One camera that fills the screen.</summary>
    public static Camera main { get; } = new Camera();

    /// <summary>Pixels to 0..1 of the screen: (x / Screen.width, y / Screen.height, 0).</summary>
    public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, 0f);
}

public class Animator : Behaviour
{
    public void SetTrigger(string name) { }
}

/// <summary>Keeps its settings; after Play it is playing until Stop, or until the clip's length has
/// passed (real time) when not looping.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop, mute;
    public float volume = 1f, pitch = 1f, spatialBlend;
    bool playing;
    double startedAt;

    public bool isPlaying => playing && clip && (loop || Engine.unscaledTime - startedAt < clip.length);
    public void Play() { playing = true; startedAt = Engine.unscaledTime; }
    public void Stop() { playing = false; }
    public void PlayOneShot(AudioClip clip) { }
}

public class ParticleSystem : Component
{
    public void Simulate(float t, bool withChildren, bool restart) { }
}

public class Renderer : Component
{
    public int sortingOrder;
}

public class ParticleSystemRenderer : Renderer { }
