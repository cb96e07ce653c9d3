/*
 * Generic base that gives a MonoBehaviour type one shared instance. Instance finds an existing
 * object in the scene on first use, and Create builds a new GameObject for it. Awake keeps the
 * first instance, destroys the object of any later one, and marks the kept one to survive scene
 * loads before calling Initialize.
 */
using UnityEngine;

namespace PelbeLor.Library.Unity
{
    public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        protected static T m_instance = null;

		public static T Create()
        {
            if (m_instance != null)
                return m_instance;

            m_instance = new GameObject().AddComponent<T>();
            m_instance.gameObject.name = m_instance.GetType().Name;
            return m_instance;
        }

        public static T Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType (typeof(T)) as T;
                }

                return m_instance;
            }
        }

		void Awake ()
        {
			if (m_instance == null)
            {
				m_instance = this as T;
			}
            else if(m_instance != this as T)
            {
				Destroy(this.gameObject);
				return;
			}
			DontDestroyOnLoad (this);
			Initialize ();
		}

		public virtual void Initialize()
		{

		}
    }
}
