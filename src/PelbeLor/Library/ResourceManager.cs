/*
 * Caches Resources loads by path. Load returns the cached object or loads it synchronously and
 * caches it. LoadAsync starts at most one request per uncached path, and Update moves finished
 * requests into the cache each frame. Initialize must run before any other call, because it
 * creates both pools. Cached entries stay until RemoveResource removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library
{
    public class ResourceManager : TMonoSingleton<ResourceManager>
    {
        Dictionary<string, object> m_cachePool;
        Dictionary<string, ResourceRequest> m_asyncPool;

        private void Update()
        {
            // Finished paths are collected first, because removing from m_asyncPool while
            // enumerating it would throw.
            var removePathList = new List<string>();
            foreach (var loadCheck in m_asyncPool)
            {
                if (loadCheck.Value.isDone)
                {
                    addPool(loadCheck.Key, loadCheck.Value.asset);
                    removePathList.Add(loadCheck.Key);
                }
            }
            foreach (var path in removePathList)
            {
                m_asyncPool.Remove(path);
            }
        }

        public override void Initialize()
        {
            m_cachePool = new Dictionary<string, object>();
            m_asyncPool = new Dictionary<string, ResourceRequest>();

        }
        public bool IsLoaded(string path)
        {
            return m_cachePool.ContainsKey(path);
        }
        public T Load<T>(string path) where T : Object
        {
            if (!m_cachePool.ContainsKey(path))
                this.load<T>(path);
            // If Resources.Load found nothing, null is cached and returned, and later calls return
            // that null without retrying.
            return (T)m_cachePool[path];
        }
        void load<T>(string path) where T : Object
        {
            addPool(path, Resources.Load<T>(path));
        }
        void addPool(string path, object obj)
        {
            // A sync Load may cache a path while an async load of the same path is still pending.
            m_cachePool[path] = obj;
        }

        /// <summary>
        /// 이미 로딩 실행 중이면 IsDone이 false인 ResourceRequest를 반환한다.
        /// 로딩 완료되었으면 null을 반환한다.
        /// </summary>
        public ResourceRequest LoadAsync(string path)
        {
            // Null means the asset is already cached; callers then read it with Load.
            if (m_cachePool.ContainsKey(path))
                return null;
            if (m_asyncPool.ContainsKey(path))
                return m_asyncPool[path];
            return loadAsync(path);
        }
        ResourceRequest loadAsync(string path)
        {
            ResourceRequest res = Resources.LoadAsync(path);
            m_asyncPool.Add(path, res);
            return res;
        }

        /// <summary>
        /// A missing path is ignored; the next Load reloads from Resources.
        /// </summary>
        public void RemoveResource(string path)
        {
            if (m_cachePool.ContainsKey(path))
                m_cachePool.Remove(path);
        }
    }
}
