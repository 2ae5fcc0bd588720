using System.Collections.Generic;

namespace Ex
{
    public static class ListEx
    {
        // 리스트에서 서로 다른 n개를 무작위로 뽑는다 (n이 더 크면 전부, 섞어서)
        public static List<T> Pick<T>(this List<T> list, int n)
        {
            List<T> pool = new List<T>(list);
            List<T> picked = new List<T>();

            // Drawing from a copy leaves the source intact; n of zero or less returns an empty
            // list.
            while (picked.Count < n && pool.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, pool.Count);
                picked.Add(pool[index]);
                pool.RemoveAt(index);
            }

            return picked;
        }
    }
}
