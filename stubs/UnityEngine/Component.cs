// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour, Renderer and AudioSource.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool enabledField = true;
        internal bool awoken, on, started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                enabledField = value;
                Engine.sync(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Here bounds has only its center set, at the transform's position, and zero size, unlike
        /// Unity, where it encloses the renderer's geometry in world space.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds { center = transform.position }; }
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
    }
}
