/*
 * Gathers the objects reachable from a dictionary by a depth-first walk over an explicit stack,
 * switching on each object's PdfCosObjectType. Cos objects are handled as dictionary containers,
 * recorded in the result and then expanded; CosContainer objects are indirect objects that are
 * recorded but not entered; plain dictionaries and arrays are expanded but never recorded. The
 * result maps each recorded object to true and serves only as a set. CollectPageObjects runs the
 * same walk from a page but refuses to enter /Page and /Pages containers, editing the page's /Type
 * for the duration.
 */
using System.Collections.Generic;

using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    /// <summary>
    /// Dictionary object that can gather every object reachable from itself or from a page.
    /// </summary>
    internal class PdfCatalogDictionary : PdfCosDictionaryContainer
    {
        /// <summary>
        /// Creates an empty catalog, which the file reader falls back to when the trailer's /Root
        /// is missing or does not resolve to a dictionary.
        /// </summary>
        internal PdfCatalogDictionary()
        {
        }

        internal PdfCatalogDictionary(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Depth-first walk with an explicit stack, returning each container and PdfCosIndirectObject
        /// reached. Containers are marked when popped, so a cycle through containers ends; plain
        /// dictionaries and arrays are not tracked and a cycle made only of them would never end.
        /// </summary>
        internal Dictionary<IIndirectObject, bool> CollectReachableObjects()
        {
            // The walk is seeded with this catalog itself, so its own entries are the first
            // expanded.
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(this);
            // Only the keys matter; every stored value is true.
            Dictionary<IIndirectObject, bool> visited = new Dictionary<IIndirectObject, bool>();
            while (stack.Count > 0)
            {
                PdfCosObject current = stack.Pop();
                switch (current.Type)
                {
                    // An indirect object is recorded but its contents are not walked, so the walk
                    // stops there.
                    case PdfCosObjectType.CosContainer:
                        {
                            PdfCosIndirectObject attribute = current as PdfCosIndirectObject;
                            if (!visited.ContainsKey(attribute))
                            {
                                visited[attribute] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos:
                        {
                            // The visited check happens when the container is popped, so a
                            // container pushed more than once is still expanded only once.
                            PdfCosDictionaryContainer container = current as PdfCosDictionaryContainer;
                            if (!visited.ContainsKey(container))
                            {
                                visited[container] = true;
                                string[] keys = container.Keys;
                                foreach (string key in keys)
                                {
                                    // current now holds the child; the popped object is not used
                                    // again after this loop.
                                    current = container[key];
                                    switch (current.Type)
                                    {
                                        // Indirect objects, dictionaries and arrays are pushed
                                        // without a check: indirect objects are filtered when
                                        // popped, while a plain dictionary or array reached twice
                                        // is expanded twice, though the containers under it are
                                        // recorded once.
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Dictionary:
                                        case PdfCosObjectType.Array:
                                            stack.Push(current);
                                            break;
                                        case PdfCosObjectType.Cos:
                                            {
                                                PdfCosDictionaryContainer child = current as PdfCosDictionaryContainer;
                                                // This check avoids pushing containers already
                                                // handled; one pushed twice before being popped is
                                                // still skipped by the check at pop time.
                                                if (!visited.ContainsKey(child))
                                                {
                                                    stack.Push(current);
                                                }
                                                break;
                                            }
                                    }
                                }
                            }
                            break;
                        }
                    // A plain dictionary is expanded like a container but left out of the result,
                    // so only the containers and indirect objects it leads to appear.
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary dictionary = current as PdfCosDictionary;
                            string[] keys = dictionary.Keys;
                            foreach (string key in keys)
                            {
                                current = dictionary[key];
                                switch (current.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        stack.Push(current);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            PdfCosDictionaryContainer child = current as PdfCosDictionaryContainer;
                                            if (!visited.ContainsKey(child))
                                            {
                                                stack.Push(current);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // Arrays are walked by index and their elements follow the same rules as
                    // dictionary values.
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray array = current as PdfCosArray;
                            for (int i = 0; i < array.Length; i++)
                            {
                                current = array[i];
                                switch (current.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        stack.Push(current);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            PdfCosDictionaryContainer child = current as PdfCosDictionaryContainer;
                                            if (!visited.ContainsKey(child))
                                            {
                                                stack.Push(current);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                }
            }
            // Being LIFO, children pushed last are expanded first; for a container with keys /A
            // then /B, /B's value is popped before /A's.
            return visited;
        }

        /// <summary>
        /// Same walk as CollectReachableObjects, starting at a page, but it does not descend into /Page or
        /// /Pages containers, so other pages and the page tree are left out.
        /// </summary>
        internal Dictionary<IIndirectObject, bool> CollectPageObjects(PdfCosDictionary page)
        {
            // Starts from the given page rather than from this catalog; the catalog's own entries
            // are not read.
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(page);
            // The page's /Type is cleared during the walk so it is not itself stopped as a /Page,
            // and restored afterwards; an exception in between leaves it cleared.
            page[PdfNames.Type] = null;
            Dictionary<IIndirectObject, bool> visited = new Dictionary<IIndirectObject, bool>();
            while (stack.Count > 0)
            {
                PdfCosObject current = stack.Pop();
                switch (current.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        {
                            PdfCosIndirectObject attribute = current as PdfCosIndirectObject;
                            if (!visited.ContainsKey(attribute))
                            {
                                visited[attribute] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer container = current as PdfCosDictionaryContainer;
                            // A container without /Type yields an empty string and is walked.
                            string type = container.GetStringValue("/Type", "");
                            // The type test is what keeps the walk inside one page: any entry
                            // leading to another page or to the page tree, such as a /Parent link,
                            // is dropped without being recorded. Example: a page whose /Resources
                            // container holds a font container yields both containers, while a
                            // /Parent pointing at a /Pages container adds nothing.
                            if (type != "/Page" && type != "/Pages" && !visited.ContainsKey(container))
                            {
                                visited[container] = true;
                                string[] keys = container.Keys;
                                foreach (string key in keys)
                                {
                                    current = container[key];
                                    switch (current.Type)
                                    {
                                        case PdfCosObjectType.CosContainer:
                                        case PdfCosObjectType.Dictionary:
                                        case PdfCosObjectType.Array:
                                            stack.Push(current);
                                            break;
                                        case PdfCosObjectType.Cos:
                                            {
                                                PdfCosDictionaryContainer child = current as PdfCosDictionaryContainer;
                                                if (!visited.ContainsKey(child))
                                                {
                                                    stack.Push(current);
                                                }
                                                break;
                                            }
                                    }
                                }
                            }
                            break;
                        }
                    // Plain dictionaries and arrays follow the same rules as in
                    // CollectReachableObjects, with no /Page or /Pages test of their own.
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary dictionary = current as PdfCosDictionary;
                            string[] keys = dictionary.Keys;
                            foreach (string key in keys)
                            {
                                current = dictionary[key];
                                switch (current.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        stack.Push(current);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            PdfCosDictionaryContainer child = current as PdfCosDictionaryContainer;
                                            if (!visited.ContainsKey(child))
                                            {
                                                stack.Push(current);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray array = current as PdfCosArray;
                            for (int i = 0; i < array.Length; i++)
                            {
                                current = array[i];
                                switch (current.Type)
                                {
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Dictionary:
                                    case PdfCosObjectType.Array:
                                        stack.Push(current);
                                        break;
                                    case PdfCosObjectType.Cos:
                                        {
                                            PdfCosDictionaryContainer child = current as PdfCosDictionaryContainer;
                                            if (!visited.ContainsKey(child))
                                            {
                                                stack.Push(current);
                                            }
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                }
            }
            // Restores /Type as /Page whatever value it held before the walk.
            page[PdfNames.Type] = PdfNames.Page;
            return visited;
        }
    }
}
