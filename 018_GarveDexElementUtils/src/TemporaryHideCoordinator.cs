/*
 * Tracks, for each view, which element ids and category ids each named source wants hidden, and
 * keeps the view's temporary hiding equal to the union of all sources. Each set call replaces one
 * source's ids and then reapplies: it turns off the view's temporary hide/isolate and re-hides
 * every merged element and category. Clearing removes one source, or the whole view entry, and
 * re-hides what the other sources still hold. All state sits in one dictionary guarded by a single
 * lock. Exceptions are caught and discarded, so a failed call returns without reporting anything.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    /// <summary>
    /// Coordinates temporary hide/isolate state for a view so multiple command features can
    /// safely contribute and remove their own hidden elements without clobbering each other.
    /// </summary>
    public class TemporaryHideCoordinator
    {
        /// <summary>
        /// One lock covers both the dictionary change and the view update, so one source's change
        /// and its reapply finish before another call can start.
        /// </summary>
        private readonly object _sync = new object();
        private readonly Dictionary<string, ViewState> _states = new Dictionary<string, ViewState>();

        private string GetViewKey(View view)
        {
            // The key joins the document's hash code and the view id, so views with the same id in
            // different documents get separate entries unless the hash codes match.
            return view.Document.GetHashCode().ToString() + ":" + view.Id.IntOrLong().ToString();
        }

        public void SetHiddenElements(View view, string source, IEnumerable<ElementId> elementIds)
        {
            try
            {
                if (view == null || string.IsNullOrWhiteSpace(source))
                    return;

                lock (_sync)
                {
                    string key = GetViewKey(view);
                    if (!_states.ContainsKey(key))
                        _states[key] = new ViewState();

                    // This replaces the source's earlier set instead of adding to it. A null list
                    // stores an empty set, so the source entry stays but hides nothing.
                    _states[key].ElementIdsBySource[source] = new HashSet<long>((elementIds ?? Enumerable.Empty<ElementId>()).Select(x => x.IntOrLong()));
                    ApplyInternal(view, _states[key]);
                }
            }
            catch
            {
            }
        }

        public void SetHiddenCategories(View view, string source, IEnumerable<ElementId> categoryIds)
        {
            try
            {
                if (view == null || string.IsNullOrWhiteSpace(source))
                    return;

                lock (_sync)
                {
                    string key = GetViewKey(view);
                    if (!_states.ContainsKey(key))
                        _states[key] = new ViewState();

                    _states[key].CategoryIdsBySource[source] = new HashSet<long>((categoryIds ?? Enumerable.Empty<ElementId>()).Select(x => x.IntOrLong()));
                    ApplyInternal(view, _states[key]);
                }
            }
            catch
            {
            }
        }

        private void ApplyInternal(View view, ViewState state)
        {
            try
            {
                // Hiding is rebuilt from scratch. Without this reset, ids a source dropped would
                // stay hidden.
                ViewUtils.DisableTemporaryHideIsolate(view);

                // Sources can overlap, so the union is de-duplicated first. For example, A {1,2}
                // and B {2,3} hide {1,2,3}.
                List<long> mergedElements = state.ElementIdsBySource.Values.SelectMany(x => x).Distinct().ToList();
                if (mergedElements.Count > 0)
                {
                    view.HideElementsTemporary(mergedElements.Select(ElementIdWrapper.Create).ToList());
                }

                List<long> mergedCategories = state.CategoryIdsBySource.Values.SelectMany(x => x).Distinct().ToList();
                foreach (long categoryId in mergedCategories)
                {
                    // Each category is tried on its own, so one category that cannot be hidden
                    // does not stop the rest.
                    try
                    {
                        view.HideCategoryTemporary(ElementIdWrapper.Create(categoryId));
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        public void ClearHiddenElementsBySource(View view, string source, bool allSources = false)
        {
            try
            {
                if (view == null || string.IsNullOrWhiteSpace(source))
                    return;

                lock (_sync)
                {
                    string key = GetViewKey(view);
                    if (!_states.TryGetValue(key, out ViewState state))
                        return;

                    // With allSources set, the whole view entry is dropped whatever the source
                    // name is, but the name must still be non-blank to get here.
                    if (allSources)
                    {
                        ViewUtils.DisableTemporaryHideIsolate(view);
                        _states.Remove(key);
                        return;
                    }

                    bool removedCategories = state.CategoryIdsBySource.Remove(source);
                    // If no source holds elements and this source had no categories, the view is
                    // not reset. Only the category re-hide below runs.
                    if (state.ElementIdsBySource.Count > 0 || removedCategories)
                    {
                        state.ElementIdsBySource.Remove(source);
                        ViewUtils.DisableTemporaryHideIsolate(view);

                        List<ElementId> mergedElements = state.ElementIdsBySource.Values.SelectMany(x => x).Distinct().Select(ElementIdWrapper.Create).ToList();
                        if (mergedElements.Count > 0)
                            view.HideElementsTemporary(mergedElements);

                        // The view entry is removed once both maps are empty. The local state is
                        // still read below, but its empty maps do nothing.
                        if (state.ElementIdsBySource.Count == 0 && state.CategoryIdsBySource.Count == 0)
                            _states.Remove(key);
                    }

                    // Categories are hidden again after the reset. Unlike ApplyInternal, each
                    // category is checked with CanCategoryBeHidden first.
                    if (state.CategoryIdsBySource.Count > 0)
                    {
                        List<ElementId> mergedCategories = state.CategoryIdsBySource.Values.SelectMany(x => x).Distinct().Select(ElementIdWrapper.Create).ToList();
                        foreach (ElementId categoryId in mergedCategories)
                        {
                            try
                            {
                                if (view.CanCategoryBeHidden(categoryId))
                                    view.HideCategoryTemporary(categoryId);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public bool HasHiddenElements(View view, string source)
        {
            try
            {
                if (view == null || string.IsNullOrWhiteSpace(source))
                    return false;

                lock (_sync)
                {
                    string key = GetViewKey(view);
                    if (!_states.TryGetValue(key, out ViewState state))
                        return false;

                    // A source whose set is empty, such as one set from a null list, counts as
                    // hiding nothing.
                    bool hasElements = state.ElementIdsBySource.TryGetValue(source, out HashSet<long> ids) && ids != null && ids.Count > 0;
                    bool hasCategories = state.CategoryIdsBySource.TryGetValue(source, out HashSet<long> categories) && categories != null && categories.Count > 0;
                    return hasElements || hasCategories;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Holds one view's state: each map goes from a source name to the id values that source
        /// hides.
        /// </summary>
        private class ViewState
        {
            public readonly Dictionary<string, HashSet<long>> ElementIdsBySource = new Dictionary<string, HashSet<long>>();
            public readonly Dictionary<string, HashSet<long>> CategoryIdsBySource = new Dictionary<string, HashSet<long>>();
        }
    }
}
