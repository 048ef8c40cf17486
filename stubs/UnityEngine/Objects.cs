// Stand-in for the Unity engine's scene objects: objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    string objectName;
    public virtual string name { get { return objectName; } set { objectName = value; } }
    /// <summary>
    /// True for any non-null reference here, while Unity also gives false for an object that has
    /// been destroyed.
    /// </summary>
    public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
    public override string ToString() { return name; }
  }

  public class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    bool active = true;
    public int layer;

    public GameObject(string name)
    {
      this.name = name;
      AddComponent<Transform>();
    }

    public Transform transform { get { return (Transform)components[0]; } }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy
    {
      get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
      var below = transform.GetComponentsInChildren<Behaviour>(true);
      var before = below.Select(b => b.isActiveAndEnabled).ToList();
      active = value;
      for (int i = 0; i < below.Length; i++)
      {
        below[i].Switched(before[i]);
      }
    }

    public T AddComponent<T>() where T : Component
    {
      var component = (T)Activator.CreateInstance(typeof(T), true);
      component.gameObject = this;
      components.Add(component);
      EngineHost.components.Add(component);
      var behaviour = component as Behaviour;
      if (behaviour != null)
      {
        behaviour.Switched(false);
      }
      return component;
    }

    public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
    public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
    public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
      var found = new List<T>();
      if (includeInactive || gameObject.activeInHierarchy)
      {
        found.AddRange(GetComponents<T>());
        foreach (Transform child in transform)
        {
          found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
        }
      }
      return found.ToArray();
    }
  }

  public class Behaviour : Component
  {
    bool isEnabled = true;
    internal bool awoken, started;

    public bool enabled
    {
      get { return isEnabled; }
      set { bool was = isActiveAndEnabled; isEnabled = value; Switched(was); }
    }

    public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }

    /// <summary>Sends Awake, OnEnable or OnDisable when the behaviour has just turned on or off.</summary>
    internal void Switched(bool wasOn)
    {
      if (!wasOn && isActiveAndEnabled)
      {
        if (!awoken)
        {
          awoken = true;
          EngineHost.Send(this, "Awake");
        }
        EngineHost.Send(this, "OnEnable");
      }
      else if (wasOn && !isActiveAndEnabled)
      {
        EngineHost.Send(this, "OnDisable");
      }
    }
  }

  public class MonoBehaviour : Behaviour
  {
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var coroutine = new Coroutine { routine = routine };
      // The first step runs even on an inactive behaviour, and the coroutine keeps running after
      // its object is deactivated, whereas Unity refuses to start it on an inactive object and
      // stops it on deactivation.
      EngineHost.Step(coroutine);
      return coroutine;
    }
  }

  public class Coroutine
  {
    internal IEnumerator routine;
  }

  public class YieldInstruction { }

  public class WaitForEndOfFrame : YieldInstruction { }

  public class WaitForSeconds : YieldInstruction
  {
    internal float until;
    /// <summary>
    /// Counts from construction here, while Unity stores the duration and counts from when the
    /// coroutine yields it.
    /// </summary>
    public WaitForSeconds(float seconds) { until = Time.time + seconds; }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public class ExecuteInEditMode : Attribute { }

  public class Transform : Component, IEnumerable
  {
    Transform parentTransform;
    readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition = Vector3.zero;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
    public Transform parent
    {
      get { return parentTransform; }
      set
      {
        Vector3 worldPosition = position, worldScale = lossyScale;
        Quaternion worldRotation = rotation;
        if (parentTransform != null) parentTransform.children.Remove(this);
        parentTransform = value;
        if (value != null) value.children.Add(this);
        position = worldPosition;
        rotation = worldRotation;
        localScale = Divide(worldScale, value == null ? Vector3.one : value.lossyScale);
      }
    }

    public Vector3 position
    {
      get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
      set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
      get { return parent == null ? localRotation : parent.rotation * localRotation; }
      set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
    }

    public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
    public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
    public Vector3 up { get { return rotation * Vector3.up; } }
    public Vector3 forward { get { return rotation * Vector3.forward; } }

    public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
    public Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
      Quaternion turn = Quaternion.AngleAxis(angle, axis);
      position = point + turn * (position - point);
      rotation = turn * rotation;
    }

    /// <summary>The direct child of that name, or null.</summary>
    public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

    public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

    static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
  }

  public class Camera : Behaviour
  {
    /// <summary>Half the screen's height in world units.</summary>
    public float orthographicSize = 5;

    /// <summary>The first enabled camera.</summary>
    public static Camera main
    {
      // Any enabled camera qualifies here, while Unity takes only one tagged MainCamera.
      get { return EngineHost.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); }
    }

    /// <summary>An orthographic ray through a screen point (bottom-left origin), along the camera's forward.</summary>
    public Ray ScreenPointToRay(Vector3 point)
    {
      // Always orthographic here, while a Unity camera is perspective unless set orthographic.
      float unit = orthographicSize / (Screen.height / 2f);
      var offset = new Vector3((point.x - Screen.width / 2f) * unit, (point.y - Screen.height / 2f) * unit, 0);
      return new Ray(transform.position + transform.rotation * offset, transform.forward);
    }
  }

  /// <summary>Base of the colliders, which cannot be added itself; here each is a box of the given local
  /// size about its transform.</summary>
  public abstract class Collider : Component
  {
    public Vector3 size = Vector3.one;

    public Bounds bounds
    {
      get
      {
        Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
        for (int i = 0; i < 8; i++)
        {
          var corner = transform.TransformPoint(Vector3.Scale(size / 2,
            new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
          min = new Vector3(Math.Min(min.x, corner.x), Math.Min(min.y, corner.y), Math.Min(min.z, corner.z));
          max = new Vector3(Math.Max(max.x, corner.x), Math.Max(max.y, corner.y), Math.Max(max.z, corner.z));
        }
        return new Bounds((min + max) / 2, max - min);
      }
    }
  }

  public class BoxCollider : Collider
  {
  }

  public static class Physics
  {
    /// <summary>The nearest hit of the ray on the collider boxes of active objects in layerMask.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
    {
      hit = new RaycastHit { distance = float.MaxValue };
      foreach (var collider in EngineHost.components.OfType<Collider>())
      {
        if (!collider.gameObject.activeInHierarchy || (layerMask & 1 << collider.gameObject.layer) == 0) continue;
        // Tests the axis-aligned world bounds, so a turned box is hit across its whole enclosing
        // box, while Unity tests the turned box itself.
        Bounds b = collider.bounds;
        float near = 0, far = maxDistance;
        float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
        float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
        for (int axis = 0; axis < 3 && near <= far; axis++)
        {
          if (Math.Abs(d[axis]) < 1e-6f)
          {
            if (o[axis] < lo[axis] || o[axis] > hi[axis]) near = far + 1;
            continue;
          }
          float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
          near = Math.Max(near, Math.Min(t1, t2));
          far = Math.Min(far, Math.Max(t1, t2));
        }
        // A box that holds the origin is hit at distance 0 here, while Unity does not report
        // colliders that the ray starts inside.
        if (near <= far && near < hit.distance)
        {
          hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = collider };
        }
      }
      return hit.collider != null;
    }
  }

  public class AudioSource : Behaviour
  {
    public void Play() { EngineHost.Print("AudioSource.Play " + name); }
  }
}
