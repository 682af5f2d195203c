// Stand-in for Optimized ScrollView Adapter's grid (frame8...GridView, frame8...Extensions): one cell a
// item, made from the cell prefab in its parameters and laid out in a column under the content; no
// virtualization and nothing drawn.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
    public class GridParams
    {
        public RectTransform cellPrefab;
        public RectTransform content;
        public float cellHeight = 100f;
    }

    public abstract class CellViewsHolder
    {
        public RectTransform root;
        public RectTransform views;
        public int ItemIndex;

        public virtual void CollectViews()
        {
            views = GetViews();
        }

        protected virtual RectTransform GetViews() => root;
    }

    public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour where TParams : GridParams where TCellVH : CellViewsHolder, new()
    {
        public TParams _Params;
        protected readonly List<TCellVH> cells = new List<TCellVH>();

        public int CellsCount => cells.Count;
        public TCellVH GetCellViewsHolder(int index) => cells[index];

        protected virtual void Awake() { }

        protected virtual void Start()
        {
            if (_Params.content == null) _Params.content = GetComponent<ScrollRect>()?.content ?? (RectTransform)transform;
        }

        /// <summary>Makes or drops cells to match the count, then rebinds every cell.</summary>
        public virtual void ResetItems(int count)
        {
            while (cells.Count < count)
            {
                var holder = new TCellVH { root = (RectTransform)Instantiate(_Params.cellPrefab.gameObject).transform };
                holder.root.SetParent(_Params.content, false);
                holder.root.localPosition = new Vector3(0, -cells.Count * _Params.cellHeight);
                holder.CollectViews();
                cells.Add(holder);
            }
            while (cells.Count > count)
            {
                Destroy(cells[cells.Count - 1].root.gameObject);
                cells.RemoveAt(cells.Count - 1);
            }
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].ItemIndex = i;
                UpdateCellViewsHolder(cells[i]);
            }
        }

        /// <summary>
        /// Both arguments are ignored and every cell is simply rebound, whereas the adapter uses
        /// them to hold the content's end edge and its scroll velocity.
        /// </summary>
        public virtual void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
        {
            ResetItems(cells.Count);
        }

        protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);

        /// <summary>Moves the content so the item's cell comes to the top.</summary>
        public bool SmoothScrollTo(int itemIndex, float duration)
        {
            if (itemIndex < 0 || itemIndex >= cells.Count) return false;
            _Params.content.DOLocalMove(new Vector3(0, itemIndex * _Params.cellHeight), duration);
            return true;
        }
    }
}

namespace frame8.Logic.Misc.Other.Extensions
{
    public static class TransformExtensions
    {
        public static T GetComponentAtPath<T>(this Transform transform, string path, out T foundComponent) where T : Component
        {
            Transform child = transform.Find(path);
            foundComponent = child == null ? null : child.GetComponent<T>();
            return foundComponent;
        }
    }
}
