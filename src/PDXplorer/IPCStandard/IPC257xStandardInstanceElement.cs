/*
 * Models one node of a DTD-driven document tree. Each node finds its DTD element by name, builds
 * one attribute per DTD attribute with its default, and keeps a live child list and a deleted
 * child list. Every node made through CreateChildElement shares its parent's DTD collection and
 * its ID and IDREF registries. A node whose DTD element is an ID or IDREF element registers itself
 * when it is constructed. Delete and Undelete move a child between its parent's two lists, keep
 * the registries in step and rerun an IDREF check over the whole shared registry; Sequence decides
 * where a restored child goes back. Copy builds a detached deep copy, and the search methods walk
 * the live children depth first.
 */
using System;
using System.Collections.Generic;

namespace PDXplorer.IPCStandard
{
    /// <summary>
    /// Equals is not overridden in this class, so every Equals call below on two elements compares
    /// references, and a child is found in a list only by being that very object.
    /// </summary>
    public class IPC257xStandardInstanceElement
    {

        /// <summary>
        /// Matched by every name search in this class; the setter only replaces the string, so the
        /// DTD element and attributes chosen from the old name stay in place.
        /// </summary>
        private string elementName = "";
        /// <summary>
        /// Starts equal to elementName; both CreateChildElement overloads set it to the child name
        /// again.
        /// </summary>
        private string elementDisplayName = "";
        /// <summary>
        /// True unless the second constructor is given false; the first CreateChildElement overload
        /// does not pass it on, so its children start with true.
        /// </summary>
        private bool validateIDandIDREF = true;
        /// <summary>
        /// Null for a root and for the top of a fresh Copy; Delete, Undelete, DeleteAll and
        /// UndeleteAll do nothing while it is null, because they work through the parent's lists.
        /// </summary>
        private IPC257xStandardInstanceElement parentElement;
        /// <summary>
        /// Resolved once in the constructor from elementName. Its IsIDElement and IsIDREFElement
        /// flags decide registry membership, its attributes shape the instance attributes, and its
        /// child definitions drive IsChildElement and CanCreateChild.
        /// </summary>
        private IPC257xStandardDTDElement ipc257xStandardDTDElement;
        private IPC257xStandardInstanceAttributes ipc257xStandardInstanceAttributes;
        /// <summary>
        /// Children in document order; Reposition and the undelete paths insert into it by
        /// position, and only this list is walked by the searches, the counts and the registry
        /// passes over a subtree.
        /// </summary>
        private IPC257xStandardInstanceChildElements ipc257xStandardInstanceChildElements;
        /// <summary>
        /// Children removed by the delete paths, kept with their subtree so they can be restored;
        /// the delete paths and Copy take them out of the ID and IDREF registries, and they still
        /// count when a new child is numbered.
        /// </summary>
        private DeletedIPC257xStandardChildInstanceElements deletedIPC257xStandardChildInstanceElements;
        /// <summary>
        /// Holds "Void", "New", "Old", "Modified" or "Deleted" as used here; the delete paths set
        /// Deleted, and the undelete paths set Void whatever the state was before deletion.
        /// </summary>
        private string elementState = "Void";
        /// <summary>
        /// Set true by ValidateIDREFElements when an IDREF attribute of this element has no
        /// matching ID; nothing in this class sets it back to false.
        /// </summary>
        private bool hasMissingID;
        /// <summary>
        /// Position among all of the parent's children, live and deleted together; the undelete
        /// paths use it as the index to reinsert at, and Reposition renumbers it.
        /// </summary>
        private int sequence;
        /// <summary>
        /// Both this and hasChildElements are set true only by the CreateChildElement overloads
        /// here; otherwise they change only through their properties.
        /// </summary>
        private bool childElementsLoaded;
        private bool hasChildElements;
        /// <summary>
        /// These three are shared by reference with every element created under this one, so one
        /// DTD collection and one pair of ID and IDREF registries serve the whole tree.
        /// </summary>
        private IPC257xStandardDTDElements ipc257xStandardDTDElements;
        private IPC257xStandardIDElements ipc257xStandardIDElements;
        private IPC257xStandardIDREFElements ipc257xStandardIDREFElements;

        /// <summary>
        /// Resolves the DTD element first because registration and attribute creation both read it;
        /// elementName must therefore resolve in the DTD collection, as its flags are read right
        /// away. The element joins the ID and IDREF registries before any parent list holds it and
        /// before its attributes get values, so an element that is built and never attached is
        /// still registered.
        /// </summary>
        public IPC257xStandardInstanceElement(string elementName, IPC257xStandardInstanceElement parentElement, IPC257xStandardDTDElements ipc257xStandardDTDElements, IPC257xStandardIDElements ipc257xStandardIDElements, IPC257xStandardIDREFElements ipc257xStandardIDREFElements)
        {
            this.elementName= elementName;
            this.elementDisplayName = elementName;
            this.parentElement = parentElement;
            this.ipc257xStandardDTDElements = ipc257xStandardDTDElements;
            this.ipc257xStandardIDElements = ipc257xStandardIDElements;
            this.ipc257xStandardIDREFElements = ipc257xStandardIDREFElements;
            this.SetIPC257xStandardDTDElement(elementName);
            if (ipc257xStandardDTDElement.IsIDElement)
            {
                this.ipc257xStandardIDElements.Add(this);
            }
            if (ipc257xStandardDTDElement.IsIDREFElement)
            {
                this.ipc257xStandardIDREFElements.Add(this);
            }
            // Must follow the DTD lookup: one instance attribute is made per DTD attribute, with
            // defaults such as a new GUID or the current date filled in.
            this.CreateIPCStandardInstanceAttributes();
            this.ipc257xStandardInstanceChildElements = new IPC257xStandardInstanceChildElements();
            this.deletedIPC257xStandardChildInstanceElements = new DeletedIPC257xStandardChildInstanceElements();
            this.elementState = "Void";
        }

        /// <summary>
        /// Runs the same steps as the first constructor, in the same order, and differs only in
        /// storing the given validateIDandIDREF value.
        /// </summary>
        public IPC257xStandardInstanceElement(string elementName, IPC257xStandardInstanceElement parentElement, bool validateIDandIDREF , IPC257xStandardDTDElements ipc257xStandardDTDElements, IPC257xStandardIDElements ipc257xStandardIDElements, IPC257xStandardIDREFElements ipc257xStandardIDREFElements)
        {
            this.elementName = elementName;
            this.elementDisplayName = elementName;
            this.parentElement = parentElement;
            this.validateIDandIDREF = validateIDandIDREF;
            this.ipc257xStandardDTDElements = ipc257xStandardDTDElements;
            this.ipc257xStandardIDElements = ipc257xStandardIDElements;
            this.ipc257xStandardIDREFElements = ipc257xStandardIDREFElements;
            this.SetIPC257xStandardDTDElement(elementName);
            if (ipc257xStandardDTDElement.IsIDElement)
            {
                this.ipc257xStandardIDElements.Add(this);
            }
            if (ipc257xStandardDTDElement.IsIDREFElement)
            {
                this.ipc257xStandardIDREFElements.Add(this);
            }
            this.CreateIPCStandardInstanceAttributes();
            this.ipc257xStandardInstanceChildElements = new IPC257xStandardInstanceChildElements();
            this.deletedIPC257xStandardChildInstanceElements = new DeletedIPC257xStandardChildInstanceElements();
            this.elementState = "Void";
        }

        public string ElementName
        {
            get
            {
                return elementName;
            }
            set
            {
                elementName = value;
            }
        }

        public string ElementDisplayName
        {
            get { return elementDisplayName; }
            set { elementDisplayName = value; }
        }

        public bool ValidateIDandIDREF
        {
            get { return validateIDandIDREF; }
            set { validateIDandIDREF = value; }
        }

        public IPC257xStandardInstanceElement ParentElement
        {
            get
            {
                return parentElement;
            }
            set
            {
                parentElement = value;
            }
        }

        public IPC257xStandardDTDElement IPC257xStandardDTDElement
        {
            get
            {
                return ipc257xStandardDTDElement;
            }
            set
            {
                ipc257xStandardDTDElement = value;
            }
        }

        public IPC257xStandardInstanceAttributes IPC257xStandardInstanceAttributes
        {
            get
            {
                return ipc257xStandardInstanceAttributes;
            }
            set
            {
                ipc257xStandardInstanceAttributes = value;
            }
        }

        public IPC257xStandardInstanceChildElements IPC257xStandardInstanceChildElements
        {
            get
            {
                return ipc257xStandardInstanceChildElements;
            }
            set
            {
                ipc257xStandardInstanceChildElements = value;
            }
        }

        /// <summary>
        /// Linear scan by exact, case-sensitive name that returns the first match. An unknown name
        /// and a known attribute holding an empty value both give "", so the result cannot tell
        /// them apart.
        /// </summary>
        public string GetAttributeValue(string attributeNamePassed)
        {
            int count = ipc257xStandardInstanceAttributes.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceAttribute foundIPC257xStandardInstanceAttribute = ipc257xStandardInstanceAttributes[i];
                string attributeName = foundIPC257xStandardInstanceAttribute.AttributeName;
                if (attributeName == attributeNamePassed)
                {
                    return foundIPC257xStandardInstanceAttribute.AttributeValue;
                }
            }
            return "";
        }

 
        /// <summary>
        /// Writes to every attribute with that name, not just the first, and does nothing when none
        /// matches. It does not call MarkModified, so state tracking is left to the caller.
        /// </summary>
        public void SetAttributeValue(string attributeNamePassed, string attributeValue)
        {
            int count = ipc257xStandardInstanceAttributes.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceAttribute foundIPC257xStandardInstanceAttribute = ipc257xStandardInstanceAttributes[i];
                string attributeName = foundIPC257xStandardInstanceAttribute.AttributeName;
                if (attributeName == attributeNamePassed)
                {
                    foundIPC257xStandardInstanceAttribute.AttributeValue = attributeValue;
                }
            }
        }

        /// <summary>
        /// Builds the child with this element as parent and with the shared DTD collection and
        /// registries, so the child's own constructor registers it as an ID or IDREF element.
        /// Nothing here checks DTD validity or occurrence limits before creating it; CanCreateChild
        /// is the separate check for that.
        /// </summary>
        public IPC257xStandardInstanceElement CreateChildElement(string childElementName)
        {
            IPC257xStandardInstanceElement childInstanceElement = new IPC257xStandardInstanceElement(childElementName
                , this ,ipc257xStandardDTDElements ,ipc257xStandardIDElements, ipc257xStandardIDREFElements);
            childInstanceElement.ElementDisplayName = childElementName;
            // Reached through the child's DTD element, its ParentDTDElement and that parent's
            // child definition of the same name; all three must resolve for this line to succeed.
            char occurrence = childInstanceElement.IPC257xStandardDTDElement.ParentDTDElement.IPC257xStandardDTDChildElements[childElementName].Occurrence;
            if (occurrence == '*' || occurrence == '+')
            {
                this.CountOfAllChildren(childElementName);
            }
            // Numbered after every existing child, live or deleted, so the number does not clash
            // with a deleted sibling that may be restored. With 3 live children and 1 deleted, the
            // new child gets Sequence 4 while sitting at index 3 of the live list.
            childInstanceElement.Sequence = this.ipc257xStandardInstanceChildElements.Count + this.deletedIPC257xStandardChildInstanceElements.Count;
            hasChildElements = true;
            childElementsLoaded = true;
            ipc257xStandardInstanceChildElements.Add(childInstanceElement);
            return childInstanceElement;
        }

        /// <summary>
        /// Same as the first overload, but it passes validateIDandIDREF to the child and reads no
        /// occurrence marker from the DTD.
        /// </summary>
        public IPC257xStandardInstanceElement CreateChildElement(string childElementName, bool validateIDandIDREF)
        {
            IPC257xStandardInstanceElement childInstanceElement = new IPC257xStandardInstanceElement(childElementName
                , this, validateIDandIDREF,ipc257xStandardDTDElements, ipc257xStandardIDElements, ipc257xStandardIDREFElements);
            this.CountOfAllChildren(childElementName);
            childInstanceElement.ElementDisplayName = childElementName;
            childInstanceElement.Sequence = this.ipc257xStandardInstanceChildElements.Count + this.deletedIPC257xStandardChildInstanceElements.Count;
            hasChildElements = true;
            childElementsLoaded = true;
            ipc257xStandardInstanceChildElements.Add(childInstanceElement);
            return childInstanceElement;
        }


        /// <summary>
        /// Attaches an existing element under this one. It is re-parented and numbered after every
        /// current child, then placed in the deleted list when its state is "Deleted" and in the
        /// live list otherwise. Unlike CreateChildElement, it leaves the ID and IDREF registries
        /// and the child-loaded flags as they are.
        /// </summary>
        public void AddChildElement(IPC257xStandardInstanceElement childInstanceElement)
        {
            childInstanceElement.ParentElement = this;
            childInstanceElement.Sequence = childInstanceElement.ParentElement.ipc257xStandardInstanceChildElements.Count
                + childInstanceElement.ParentElement.deletedIPC257xStandardChildInstanceElements.Count;
            if (childInstanceElement.elementState == "Deleted")
            {
                deletedIPC257xStandardChildInstanceElements.Add(childInstanceElement);
            }
            else
            {
                ipc257xStandardInstanceChildElements.Add(childInstanceElement);
            }
        }

        /// <summary>
        /// Checks the DTD definition, not the instance: it returns true when the DTD element lists
        /// a child definition whose DTD element has exactly this name. An element whose DTD allows
        /// no children returns false at once.
        /// </summary>
        public bool IsChildElement(string childElementNamePassed)
        {
            int count = ipc257xStandardDTDElement.IPC257xStandardDTDChildElements.Count;
            if (count == 0)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardDTDChildElement ipc257xStandardDTDChildElement = ipc257xStandardDTDElement.IPC257xStandardDTDChildElements[i];
                string childElementName = ipc257xStandardDTDChildElement.IPC257xStandardDTDElement.ElementName;
                if (childElementName == childElementNamePassed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts only live children with that exact name; deleted ones are left out, unlike
        /// CountOfAllChildren.
        /// </summary>
        public int CountOfChildElements(string childElementName)
        {
            int count = 0;
            int tmpCount = this.IPC257xStandardInstanceChildElements.Count;
            for (int i = 0; i < tmpCount; i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = this.IPC257xStandardInstanceChildElements[i];
                string nameOfChildElement = childInstanceElement.ElementName;
                if (nameOfChildElement == childElementName)
                {
                    count = count + 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Names the DTD does not list as children are refused first. The markers '*' and '+' allow
        /// any number of further children; any other marker allows one only while no live child of
        /// that name exists. Deleted children do not count, so with '?' and one live child the
        /// answer is false, and after that child is deleted it becomes true.
        /// </summary>
        public bool CanCreateChild(string childElementName)
        {
            bool isValid = IsChildElement(childElementName);
            if (!isValid)
            {
                return false;
            }
            int count = CountOfChildElements(childElementName);
            IPC257xStandardDTDChildElement ipc257xStandardDTDChildElement = ipc257xStandardDTDElement.IPC257xStandardDTDChildElements[childElementName];
            char occurrence = ipc257xStandardDTDChildElement.Occurrence;
            if (occurrence == '*')
            {
                return true;
            }
            else if (occurrence == '+')
            {
                return true;
            }
            else if (count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the child at a zero-based index counted among live children of that name only,
        /// or null when there are too few. With live children named A, B, A, the call for A and
        /// index 1 returns the third child.
        /// </summary>
        public IPC257xStandardInstanceElement GetChildInstanceElement(string childElementName,int indexPassed)
        {
            IPC257xStandardInstanceElement foundChildInstanceElement = null;
            int index = 0;
            int tmpCount = this.IPC257xStandardInstanceChildElements.Count;
            for (int i = 0; i < tmpCount; i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = this.IPC257xStandardInstanceChildElements[i];
                string nameOfChildElement = childInstanceElement.ElementName;
                if (nameOfChildElement == childElementName)
                {
                    if (index == indexPassed)
                    {
                        return childInstanceElement;
                    }
                    index = index + 1;
                }
            }
            return foundChildInstanceElement;
        }

        public string ElementState
        {
            get
            {
                return elementState;
            }
            set
            {
                elementState = value;
            }
        }

        /// <summary>
        /// Void becomes New and Old becomes Modified; New and Modified stay as they are, and
        /// Deleted or any other value is left unchanged. The ifs run one after another, so a Void
        /// element turned New by the first test is simply kept New by the second.
        /// </summary>
        public void MarkModified()
        {
            if (this.elementState == "Void")
            {
                elementState = "New";
            }
            if (this.elementState == "New")
            {
                elementState = "New";
            }
            if (this.elementState == "Old")
            {
                elementState = "Modified";
            }
            if (this.elementState == "Modified")
            {
                elementState = "Modified";
            }
            // The same rule is then applied to every ancestor up to the root. With a root in state
            // Void, its child Old and a grandchild Old, marking the grandchild leaves the
            // grandchild and the child Modified and the root New.
            if (this.parentElement != null)
            {
                this.parentElement.MarkModified();
            }
        }

        public bool HasMissingID
        {
            get
            {
                return hasMissingID;
            }
            set
            {
                hasMissingID = value;
            }
        }


        /// <summary>
        /// Deep-copies this subtree into the given DTD collection and registries and returns it
        /// with no parent, so the caller has to attach it. State, attribute values and Sequence
        /// values are carried over. Attributes are matched by name against the target DTD, so
        /// values for attributes it does not define are not copied.
        /// </summary>
        public IPC257xStandardInstanceElement Copy(IPC257xStandardDTDElements tmpIPC257xStandardDTDElements, IPC257xStandardIDElements tmpIPC257xStandardIDElements, IPC257xStandardIDREFElements tmpIPC257xStandardIDREFElements)
        {
            // The constructor registers the copy in the target registries and fills fresh
            // defaults, such as a new GUID, which the attribute copy then overwrites wherever
            // names match.
            IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement = new IPC257xStandardInstanceElement(this.elementName, null, tmpIPC257xStandardDTDElements, tmpIPC257xStandardIDElements, tmpIPC257xStandardIDREFElements);
            // Set after construction because the constructor always leaves the state Void.
            copiedIPC257xStandardInstanceElement.elementState = this.elementState;
            this.CopyIPC257xStandardInstanceAttributes(copiedIPC257xStandardInstanceElement);
            this.CopyIPC257xStandardInstanceChildElements(copiedIPC257xStandardInstanceElement, tmpIPC257xStandardDTDElements, tmpIPC257xStandardIDElements, tmpIPC257xStandardIDREFElements);
            this.CopyDeletedIPC257xStandardChildInstanceElements(copiedIPC257xStandardInstanceElement, tmpIPC257xStandardDTDElements, tmpIPC257xStandardIDElements, tmpIPC257xStandardIDREFElements);
            return copiedIPC257xStandardInstanceElement;
        }

        /// <summary>
        /// Copies each deleted child with its whole subtree. Copying registers the copy and its
        /// live descendants in the target registries, so they are taken back out once the copy is
        /// attached to the deleted list.
        /// </summary>
        private void CopyDeletedIPC257xStandardChildInstanceElements(IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement, IPC257xStandardDTDElements tmpIPC257xStandardDTDElements, IPC257xStandardIDElements tmpIPC257xStandardIDElements, IPC257xStandardIDREFElements tmpIPC257xStandardIDREFElements)
        {
            int count = this.deletedIPC257xStandardChildInstanceElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.deletedIPC257xStandardChildInstanceElements[i];
                IPC257xStandardInstanceElement copiedInstanceElement = ipc257xStandardInstanceElement.Copy(tmpIPC257xStandardDTDElements,tmpIPC257xStandardIDElements, tmpIPC257xStandardIDREFElements);
                // The copy starts with Sequence 0, so the source value is carried across here,
                // keeping the slot that undelete will use.
                copiedInstanceElement.Sequence = ipc257xStandardInstanceElement.Sequence;
                copiedIPC257xStandardInstanceElement.DeletedIPC257xStandardChildInstanceElements.Add(copiedInstanceElement);
                // A deleted copy is no live ID or IDREF element.
                copiedIPC257xStandardInstanceElement.RemoveChildInstanceElementFromIDAndIDREFElements(copiedInstanceElement);
                // Set last; until here the copy still has the null parent that Copy gave it.
                copiedInstanceElement.ParentElement = copiedIPC257xStandardInstanceElement;
            }
        }

        /// <summary>
        /// Recurses through Copy for each live child, keeping its Sequence and list order and
        /// pointing the copy at the new parent.
        /// </summary>
        private void CopyIPC257xStandardInstanceChildElements(IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement, IPC257xStandardDTDElements tmpIPC257xStandardDTDElements, IPC257xStandardIDElements tmpIPC257xStandardIDElements, IPC257xStandardIDREFElements tmpIPC257xStandardIDREFElements)
        {
            int count = this.ipc257xStandardInstanceChildElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.ipc257xStandardInstanceChildElements[i];
                IPC257xStandardInstanceElement copiedInstanceElement = ipc257xStandardInstanceElement.Copy(tmpIPC257xStandardDTDElements, tmpIPC257xStandardIDElements, tmpIPC257xStandardIDREFElements);
                copiedInstanceElement.Sequence= ipc257xStandardInstanceElement.Sequence;
                copiedIPC257xStandardInstanceElement.IPC257xStandardInstanceChildElements.Add(copiedInstanceElement);
                copiedInstanceElement.ParentElement = copiedIPC257xStandardInstanceElement;
            }
        }

        /// <summary>
        /// Same deep copy, but into this element's own DTD collection and registries. The copy's ID
        /// and IDREF elements therefore join the same registries as the originals and carry the
        /// same ID attribute values.
        /// </summary>
        public IPC257xStandardInstanceElement Copy()
        {
            IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement = new IPC257xStandardInstanceElement(this.elementName, null, this.ipc257xStandardDTDElements, this.ipc257xStandardIDElements, this.ipc257xStandardIDREFElements);
            copiedIPC257xStandardInstanceElement.elementState = this.elementState;
            this.CopyIPC257xStandardInstanceAttributes(copiedIPC257xStandardInstanceElement);
            this.CopyIPC257xStandardInstanceChildElements(copiedIPC257xStandardInstanceElement);
            this.CopyDeletedIPC257xStandardChildInstanceElements(copiedIPC257xStandardInstanceElement);
            return copiedIPC257xStandardInstanceElement;
        }

        /// <summary>
        /// Copies values by attribute name rather than by index, because the copy's attributes were
        /// built from its own DTD element and may differ in order or in which attributes exist; a
        /// name the copy lacks is skipped.
        /// </summary>
        private void CopyIPC257xStandardInstanceAttributes(IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement)
        {
            int count = this.ipc257xStandardInstanceAttributes.Count;

            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = this.ipc257xStandardInstanceAttributes[i];
                IPC257xStandardInstanceAttribute copiedInstanceAttribute = copiedIPC257xStandardInstanceElement.IPC257xStandardInstanceAttributes[ipc257xStandardInstanceAttribute.AttributeName];
                if (copiedInstanceAttribute != null)
                {
                    copiedInstanceAttribute.AttributeValue = ipc257xStandardInstanceAttribute.AttributeValue;
                }
            }
        }

        /// <summary>
        /// Uses the parameterless Copy, so every copied descendant shares this element's
        /// registries.
        /// </summary>
        private void CopyIPC257xStandardInstanceChildElements(IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement)
        {
            int count = this.ipc257xStandardInstanceChildElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.ipc257xStandardInstanceChildElements[i];
                IPC257xStandardInstanceElement copiedInstanceElement = ipc257xStandardInstanceElement.Copy();
                copiedInstanceElement.Sequence = ipc257xStandardInstanceElement.Sequence;
                copiedIPC257xStandardInstanceElement.IPC257xStandardInstanceChildElements.Add(copiedInstanceElement);
                copiedInstanceElement.ParentElement = copiedIPC257xStandardInstanceElement;
            }
        }

        /// <summary>
        /// Works like the overload that takes registries; here the removal works on the registries
        /// the original shares.
        /// </summary>
        private void CopyDeletedIPC257xStandardChildInstanceElements(IPC257xStandardInstanceElement copiedIPC257xStandardInstanceElement)
        {
            int count = this.deletedIPC257xStandardChildInstanceElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.deletedIPC257xStandardChildInstanceElements[i];
                IPC257xStandardInstanceElement copiedInstanceElement = ipc257xStandardInstanceElement.Copy();
                copiedInstanceElement.Sequence = ipc257xStandardInstanceElement.Sequence;
                copiedIPC257xStandardInstanceElement.DeletedIPC257xStandardChildInstanceElements.Add(copiedInstanceElement);
                // A deleted copy is no live ID or IDREF element.
                copiedIPC257xStandardInstanceElement.RemoveChildInstanceElementFromIDAndIDREFElements(copiedInstanceElement);
                copiedInstanceElement.ParentElement = copiedIPC257xStandardInstanceElement;
            }
        }

        public DeletedIPC257xStandardChildInstanceElements DeletedIPC257xStandardChildInstanceElements
        {
            get
            {
                return deletedIPC257xStandardChildInstanceElements;
            }
            set
            {
                deletedIPC257xStandardChildInstanceElements = value;
            }
        }

        /// <summary>
        /// Deletes this element together with all its descendants: the parent moves it to its
        /// deleted list, and each live descendant goes to its own parent's deleted list. A root
        /// does nothing.
        /// </summary>
        public void DeleteAll()
        {
            if (parentElement == null)
            {
                return;
            }
            this.parentElement.DeleteAllChildren(this);
        }

        /// <summary>
        /// Restores this element and every deleted descendant, reversing DeleteAll; a root does
        /// nothing. Unlike Undelete, it runs no IDREF check afterwards.
        /// </summary>
        public void UndeleteAll()
        {
            if (parentElement == null)
            {
                return;
            }
            this.parentElement.UndeleteAllChildren(this);
        }

        /// <summary>
        /// Deletes only this element. Its live descendants stay in its own live list and come back
        /// with it on Undelete, but all of them leave the ID and IDREF registries.
        /// </summary>
        public void Delete()
        {
            if (parentElement == null)
            {
                return;
            }
            this.parentElement.DeleteChild(this);
        }

        /// <summary>
        /// Restores this element from its parent's deleted list, re-registers it together with its
        /// live descendants and rechecks all IDREFs for missing IDs.
        /// </summary>
        public void Undelete()
        {
            if (parentElement == null)
            {
                return;
            }
            this.parentElement.UndeleteChild(this);
        }

        public int Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                sequence = value;
            }
        }

        /// <summary>
        /// Moves a live child to a new index and renumbers Sequence values. Moving it earlier,
        /// children at or after newPosition shift up by one; moving it later, children after its
        /// old position up to newPosition shift down by one. The moved child takes newPosition,
        /// and deleted siblings after its old position shift down by one. For example, with live
        /// Sequence values 0, 1, 2, moving the element at 2 to 0 gives the others 1 and 2 and the
        /// moved one 0.
        /// </summary>
        public void Reposition(IPC257xStandardInstanceElement elementCausingReposition, int newPosition)
        {
            // Read before the loop, because the loop may shift the moved child's own Sequence;
            // that value is then set to newPosition after the loop.
            int oldPosition = elementCausingReposition.Sequence;
            // Stays -1 when the element is not in the live list, so the element must be a live
            // child of this one for the removal after the loop to work.
            int movedIndex = -1;
            int count = this.ipc257xStandardInstanceChildElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = ipc257xStandardInstanceChildElements[i];
                int childSequence = childInstanceElement.Sequence;
                if (childSequence >= newPosition && newPosition <= oldPosition)
                {
                    childInstanceElement.Sequence = childSequence + 1;
                }
                else if (childSequence > oldPosition && childSequence <= newPosition)
                {
                    childInstanceElement.Sequence = childSequence - 1;
                }
                if (childInstanceElement.Equals(elementCausingReposition))
                {
                    movedIndex = i;
                }
            }
            // The list is changed only after the loop, so no child is skipped.
            ipc257xStandardInstanceChildElements.RemoveAt(movedIndex);
            // newPosition is used here as a list index on the list shortened by the removal, so it
            // must be a valid insert position for that list.
            ipc257xStandardInstanceChildElements.Insert(newPosition, elementCausingReposition);
            elementCausingReposition.Sequence = newPosition;
            // Deleted siblings are shifted according to the old position only, whichever direction
            // the move went.
            int deletedCount = this.DeletedIPC257xStandardChildInstanceElements.Count;
            for (int i = 0; i < deletedCount; i++)
            {
                IPC257xStandardInstanceElement deletedChildInstanceElement = this.DeletedIPC257xStandardChildInstanceElements[i];
                int deletedSequence = deletedChildInstanceElement.Sequence;
                if (deletedSequence > oldPosition)
                {
                    deletedChildInstanceElement.Sequence = deletedSequence - 1;
                }
            }
        }

        /// <summary>
        /// Recursively moves every live child, and every live descendant below it, into the deleted
        /// lists, marking each one Deleted and taking it out of the registries.
        /// </summary>
        private void DeleteAllChildren()
        {
            int i = 0;
            // i never advances: each pass reads and removes index 0, and the loop ends when Count
            // falls to 0.
            while (i < this.ipc257xStandardInstanceChildElements.Count)
            { 
                IPC257xStandardInstanceElement childInstanceElement = ipc257xStandardInstanceChildElements[i];
                childInstanceElement.ElementState = "Deleted";
                // Recursing before the move empties the child's own live list first, so its whole
                // subtree ends up in deleted lists and out of the registries.
                childInstanceElement.DeleteAllChildren();
                ipc257xStandardInstanceChildElements.RemoveAt(0);
                this.deletedIPC257xStandardChildInstanceElements.Add(childInstanceElement);
                if (childInstanceElement.IPC257xStandardDTDElement.IsIDElement)
                {
                    ipc257xStandardIDElements.Remove(childInstanceElement);
                }
                if (childInstanceElement.IPC257xStandardDTDElement.IsIDREFElement)
                {
                    ipc257xStandardIDREFElements.Remove(childInstanceElement);
                }
            }
        }

        /// <summary>
        /// Finds the element among the live children by reference and does for it alone what the
        /// parameterless overload does for each child; nothing happens if it is not there. Unlike
        /// DeleteChild, it runs no IDREF check.
        /// </summary>
        private void DeleteAllChildren(IPC257xStandardInstanceElement elementToBeDeleted)
        {
            int count = this.ipc257xStandardInstanceChildElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = ipc257xStandardInstanceChildElements[i];
                if (elementToBeDeleted.Equals(childInstanceElement))
                {
                    childInstanceElement.ElementState = "Deleted";
                    childInstanceElement.DeleteAllChildren();
                    ipc257xStandardInstanceChildElements.RemoveAt(i);
                    this.DeletedIPC257xStandardChildInstanceElements.Add(childInstanceElement);
                    if (childInstanceElement.IPC257xStandardDTDElement.IsIDElement)
                    {
                        ipc257xStandardIDElements.Remove(childInstanceElement);
                    }
                    if (childInstanceElement.IPC257xStandardDTDElement.IsIDREFElement)
                    {
                        ipc257xStandardIDREFElements.Remove(childInstanceElement);
                        break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the element to the deleted list and deregisters it together with its live
        /// descendants, which stay in its own live list. Nothing happens when the element is not a
        /// live child.
        /// </summary>
        private void DeleteChild(IPC257xStandardInstanceElement elementToBeDeleted)
        {
            int count = this.ipc257xStandardInstanceChildElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = ipc257xStandardInstanceChildElements[i];
                if (elementToBeDeleted.Equals(childInstanceElement))
                {
                    childInstanceElement.ElementState = "Deleted";
                    ipc257xStandardInstanceChildElements.RemoveAt(i);
                    this.DeletedIPC257xStandardChildInstanceElements.Add(childInstanceElement);
                    this.RemoveChildInstanceElementFromIDAndIDREFElements(childInstanceElement);

                    // Only deleting an ID element, or an element that can hold one, can leave
                    // references dangling. Those references are first flagged as "Missing ID",
                    // then their values are cleared.
                    if (elementToBeDeleted.IPC257xStandardDTDElement.IsIDElementOrHasAnyChildIDElements())
                    {
                        // Flagging must come first: once values are cleared they are empty, and
                        // the check skips empty values, so no Missing ID error would be raised.
                        this.ValidateIDREFElements();
                        this.RemoveIDREFValues();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Recursive over live children only. It uses this element's registries, which for a tree
        /// built through CreateChildElement are the ones every node shares.
        /// </summary>
        private void RemoveChildInstanceElementFromIDAndIDREFElements(IPC257xStandardInstanceElement childInstanceElement)
        {
            if (childInstanceElement.IPC257xStandardDTDElement.IsIDElement)
            {
                ipc257xStandardIDElements.Remove(childInstanceElement);
            }
            if (childInstanceElement.IPC257xStandardDTDElement.IsIDREFElement)
            {
                ipc257xStandardIDREFElements.Remove(childInstanceElement);
            }
            int tmpCount = childInstanceElement.IPC257xStandardInstanceChildElements.Count;
            for (int i = 0; i < tmpCount; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = childInstanceElement.IPC257xStandardInstanceChildElements[i];
                this.RemoveChildInstanceElementFromIDAndIDREFElements(ipc257xStandardInstanceElement);
            }
        }

        /// <summary>
        /// Restores the element into the live list with state Void rather than the state it had
        /// before deletion. It then re-registers the element and its live descendants and checks
        /// every IDREF in the shared registry.
        /// </summary>
        private void UndeleteChild(IPC257xStandardInstanceElement childElementToBeUndeleted)
        {
            int count = this.deletedIPC257xStandardChildInstanceElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.deletedIPC257xStandardChildInstanceElements[i];
                if (ipc257xStandardInstanceElement.Equals(childElementToBeUndeleted))
                {
                    ipc257xStandardInstanceElement.ElementState = "Void";
                    this.deletedIPC257xStandardChildInstanceElements.RemoveAt(i);
                    int sequence = ipc257xStandardInstanceElement.Sequence;
                    // Sequence counts deleted siblings too, so it can exceed the live count; in
                    // that case the element is appended. With 3 live children, Sequence 5 goes to
                    // index 3 and Sequence 2 goes to index 2.
                    if (sequence > ipc257xStandardInstanceChildElements.Count)
                    {
                        this.ipc257xStandardInstanceChildElements.Insert(this.ipc257xStandardInstanceChildElements.Count, ipc257xStandardInstanceElement);
                    }
                    else
                    {
                        this.ipc257xStandardInstanceChildElements.Insert(ipc257xStandardInstanceElement.Sequence, ipc257xStandardInstanceElement);
                    }
                    this.AddChildInstanceElementToIDAndIDREFElements(ipc257xStandardInstanceElement);
                    // Only flags missing IDs; unlike DeleteChild, it clears no values.
                    this.ValidateIDREFElements();
                    break;
                }
            }
        }

        /// <summary>
        /// The reverse of RemoveChildInstanceElementFromIDAndIDREFElements: registers the element
        /// and, recursively, its live descendants, while deleted descendants stay out.
        /// </summary>
        private void AddChildInstanceElementToIDAndIDREFElements(IPC257xStandardInstanceElement deletedChildInstanceElement)
        {
            if (deletedChildInstanceElement.IPC257xStandardDTDElement.IsIDElement)
            {
                this.ipc257xStandardIDElements.Add(deletedChildInstanceElement);
            }
            if (deletedChildInstanceElement.IPC257xStandardDTDElement.IsIDREFElement)
            {
                this.ipc257xStandardIDREFElements.Add(deletedChildInstanceElement);
            }

            int tmpCount = deletedChildInstanceElement.IPC257xStandardInstanceChildElements.Count;
            for (int i = 0; i < tmpCount; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = deletedChildInstanceElement.IPC257xStandardInstanceChildElements[i];
                this.AddChildInstanceElementToIDAndIDREFElements(ipc257xStandardInstanceElement);
            }
        }

        /// <summary>
        /// Restores the element's own deleted descendants first, then puts the element back at its
        /// Sequence or at the end and registers it. Descendants restored by the recursive pass are
        /// registered there, so only the element itself is added here. No IDREF check follows.
        /// </summary>
        private void UndeleteAllChildren(IPC257xStandardInstanceElement childElementToBeUndeleted)
        {
            int count = this.deletedIPC257xStandardChildInstanceElements.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.deletedIPC257xStandardChildInstanceElements[i];
                if (ipc257xStandardInstanceElement.Equals(childElementToBeUndeleted))
                {
                    ipc257xStandardInstanceElement.ElementState = "Void";
                    // Restores the subtree before this element is moved, so its live list is
                    // complete when it is reinserted.
                    ipc257xStandardInstanceElement.UndeleteAllChildren();
                    this.deletedIPC257xStandardChildInstanceElements.RemoveAt(i);
                    int sequence = ipc257xStandardInstanceElement.Sequence;
                    if (sequence > ipc257xStandardInstanceChildElements.Count)
                    {
                        this.ipc257xStandardInstanceChildElements.Insert(this.ipc257xStandardInstanceChildElements.Count, ipc257xStandardInstanceElement);
                    }
                    else
                    {
                        this.ipc257xStandardInstanceChildElements.Insert(ipc257xStandardInstanceElement.Sequence, ipc257xStandardInstanceElement);
                    }
                    if (ipc257xStandardInstanceElement.IPC257xStandardDTDElement.IsIDElement)
                    {
                        this.ipc257xStandardIDElements.Add(ipc257xStandardInstanceElement);
                    }
                    if (ipc257xStandardInstanceElement.IPC257xStandardDTDElement.IsIDREFElement)
                    {
                        this.ipc257xStandardIDREFElements.Add(ipc257xStandardInstanceElement);
                        break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Moves every deleted child back to the live list as Void, restoring each child's subtree
        /// first, and inserts each at its Sequence or at the end. For example, deleted children
        /// with Sequences 2, 0, 1 go into an empty live list as follows: 2 is appended, 0 goes in
        /// front of it and 1 between them, giving 0, 1, 2.
        /// </summary>
        private void UndeleteAllChildren()
        {
            int i = 0;
            // i stays 0: each pass takes index 0 and removes it, and the loop ends when the
            // deleted list is empty.
            while (i < this.deletedIPC257xStandardChildInstanceElements.Count)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.deletedIPC257xStandardChildInstanceElements[i];
                ipc257xStandardInstanceElement.ElementState = "Void";
                ipc257xStandardInstanceElement.UndeleteAllChildren();
                this.deletedIPC257xStandardChildInstanceElements.RemoveAt(0);
                int sequence = ipc257xStandardInstanceElement.Sequence;
                if (sequence > ipc257xStandardInstanceChildElements.Count)
                {
                    this.ipc257xStandardInstanceChildElements.Insert(this.ipc257xStandardInstanceChildElements.Count, ipc257xStandardInstanceElement);
                }
                else
                {
                    this.ipc257xStandardInstanceChildElements.Insert(ipc257xStandardInstanceElement.Sequence, ipc257xStandardInstanceElement);
                }
                if (ipc257xStandardInstanceElement.IPC257xStandardDTDElement.IsIDElement)
                {
                    this.ipc257xStandardIDElements.Add(ipc257xStandardInstanceElement);
                }
                if (ipc257xStandardInstanceElement.IPC257xStandardDTDElement.IsIDREFElement)
                {
                    this.ipc257xStandardIDREFElements.Add(ipc257xStandardInstanceElement);
                }
            }
        }

        /// <summary>
        /// Counts children of that name in both lists, live and deleted.
        /// </summary>
        private int CountOfAllChildren(string childElementName)
        {
            int count = CountOfChildElements(childElementName);
            int tmpCount = this.deletedIPC257xStandardChildInstanceElements.Count;
            for (int i = 0; i < tmpCount; i++)
            {
                IPC257xStandardInstanceElement deletedChildInstanceElement = this.deletedIPC257xStandardChildInstanceElements[i];
                if (deletedChildInstanceElement.ElementName == childElementName)
                {
                    count = count + 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Scans every element in the shared IDREF registry, not only this subtree. For each
        /// IDREF-typed attribute with a value, it asks the ID registry whether the linked element
        /// name, linked attribute name and value exist. A miss adds a "Missing ID" error to the
        /// attribute and sets HasMissingID. Earlier errors are not removed, so each run adds
        /// another error for a reference that is still missing.
        /// </summary>
        private void ValidateIDREFElements()
        {
            int count = this.ipc257xStandardIDREFElements.Count;
            for (int j = 0; j < count; j++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement=this.ipc257xStandardIDREFElements[j];
                int attributeCount = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count;
                for (int i = 0; i < attributeCount; i++)
                {
                    IPC257xStandardInstanceAttribute idrefInstanceAttribute = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[i];
                    if (idrefInstanceAttribute.IPC257xStandardDTDAttribute.AttributeType == "IDREF")
                    {
                        string idElementName = idrefInstanceAttribute.IPC257xStandardDTDAttribute.LinkElementName;
                        string idAttributeName = idrefInstanceAttribute.IPC257xStandardDTDAttribute.LinkAttributeName;
                        string idAttributeValue = idrefInstanceAttribute.AttributeValue;
                        // An empty value is no reference, so it is never flagged.
                        if (idAttributeValue == "")
                        {
                            continue;
                        }
                        bool doesExist = this.ipc257xStandardIDElements.DoesIDElementExist(idElementName,idAttributeName,idAttributeValue);
                        if (!doesExist)
                        {
                            ValidationError validationError = new ValidationError();
                            validationError.ErrorMessage = "Missing ID";
                            idrefInstanceAttribute.Validation.ValidationErrors.Add(validationError);
                            ipc257xStandardInstanceElement.HasMissingID = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears references that point at no registered ID. A Lookup attribute is tied to another
        /// attribute, named by LookupIDREF, that holds the reference; when that value matches no ID
        /// element of the LookupElement name, both attributes are emptied. A plain IDREF attribute
        /// is emptied on its own when its link target is missing.
        /// </summary>
        private void RemoveIDREFValues()
        {
            int count = this.ipc257xStandardIDREFElements.Count;
            for (int j = 0; j < count; j++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.ipc257xStandardIDREFElements[j];
                int attributeCount = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count;
                for (int i = 0; i < attributeCount; i++)
                {
                    IPC257xStandardInstanceAttribute instanceAttribute = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[i];
                    // Tested first, so an attribute that is both a Lookup and of type IDREF takes
                    // this branch only.
                    if(instanceAttribute.IPC257xStandardDTDAttribute.AttributeDisplayType=="Lookup")
                    {
                        string lookupElementName = instanceAttribute.IPC257xStandardDTDAttribute.LookupElement;
                        string attributeName = instanceAttribute.IPC257xStandardDTDAttribute.AttributeName;
                        string idrefAttributeName = instanceAttribute.IPC257xStandardDTDAttribute.LookupIDREF;
                        string idrefAttributeValue = ipc257xStandardInstanceElement.GetAttributeValue(idrefAttributeName);
                        if(idrefAttributeValue=="")
                        {
                            continue;
                        }
                        // The same name, LookupIDREF, serves both as the attribute read on this
                        // element and as the ID attribute looked for on the LookupElement.
                        bool doesExist = this.ipc257xStandardIDElements.DoesIDElementExist(lookupElementName, idrefAttributeName, idrefAttributeValue);
                        if(!doesExist)
                        {
                            // Emptying the IDREF attribute as well means later passes skip this
                            // pair, because empty values are not checked.
                            ipc257xStandardInstanceElement.SetAttributeValue(attributeName, "");
                            ipc257xStandardInstanceElement.SetAttributeValue(idrefAttributeName, "");
                        }
                    }
                    else if (instanceAttribute.IPC257xStandardDTDAttribute.AttributeType == "IDREF")
                    {
                        string idElementName = instanceAttribute.IPC257xStandardDTDAttribute.LinkElementName;
                        string idAttributeName = instanceAttribute.IPC257xStandardDTDAttribute.LinkAttributeName;
                        string idAttributeValue = instanceAttribute.AttributeValue;
                        if (idAttributeValue == "")
                        {
                            continue;
                        }
                        bool doesExist = this.ipc257xStandardIDElements.DoesIDElementExist(idElementName, idAttributeName, idAttributeValue);
                        if (!doesExist)
                        {
                            ipc257xStandardInstanceElement.SetAttributeValue(instanceAttribute.AttributeName, "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the DTD definition by name from the shared collection.
        /// </summary>
        private void SetIPC257xStandardDTDElement(string elementName)
        {
            ipc257xStandardDTDElement = ipc257xStandardDTDElements.GetIPC257xStandardDTDElement(elementName);
        }

        /// <summary>
        /// Replaces the attribute collection with one attribute per DTD attribute, in DTD order.
        /// Each is built with this element as owner and with the shared registries, then given its
        /// default.
        /// </summary>
        private void CreateIPCStandardInstanceAttributes()
        {
            ipc257xStandardInstanceAttributes = new IPC257xStandardInstanceAttributes();
            int count = ipc257xStandardDTDElement.IPC257xStandardDTDAttributes.Count;
            for (int i = 0; i < count; i++)
            {
                IPC257xStandardDTDAttribute ipc257xStandardDTDAttribute = ipc257xStandardDTDElement.IPC257xStandardDTDAttributes[i];
                string attributeName = ipc257xStandardDTDAttribute.AttributeName;
                IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = new IPC257xStandardInstanceAttribute(this, ipc257xStandardDTDAttribute, attributeName,ipc257xStandardIDElements, ipc257xStandardIDREFElements);
                this.SetDefaultValues(ipc257xStandardInstanceAttribute, ipc257xStandardDTDAttribute);
                ipc257xStandardInstanceAttributes.Add(ipc257xStandardInstanceAttribute);
            }
        }

        /// <summary>
        /// Chooses a start value from the DTD default. The tokens GUID, DATE, DATETIME and
        /// DATETIMETIMEZONE produce values at creation time from a new GUID or the local clock, and
        /// any other non-empty default is used as written.
        /// </summary>
        private void SetDefaultValues(IPC257xStandardInstanceAttribute instanceAttribute, IPC257xStandardDTDAttribute dtdAttribute)
        {
            if (dtdAttribute.DefaultValue == "GUID")
            {
                Guid guid=Guid.NewGuid();
                // The leading underscore makes the value a valid XML name, which an ID value must
                // be; a bare GUID can start with a digit.
                instanceAttribute.AttributeValue = "_" + guid.ToString();
            }
            else if (dtdAttribute.DefaultValue == "DATE")
            {
                // Local date as year, month and day; the next two branches add the local time and
                // then also the UTC offset.
                instanceAttribute.AttributeValue= System.DateTime.Now.ToString(@"yyyy-MM-dd");
            }
            else if (dtdAttribute.DefaultValue == "DATETIME")
            {
                instanceAttribute.AttributeValue = System.DateTime.Now.ToString(@"yyyy-MM-ddTHH:mm:ss");
            }
            else if (dtdAttribute.DefaultValue == "DATETIMETIMEZONE")
            {
                instanceAttribute.AttributeValue = System.DateTime.Now.ToString(@"yyyy-MM-ddTHH:mm:sszzzz");
            }
            else if (dtdAttribute.DefaultValue != "")
            {
                instanceAttribute.AttributeValue = dtdAttribute.DefaultValue;
            }
            else if (dtdAttribute.AttributeDefaultValue == "#REQUIRED")
            {
                instanceAttribute.AttributeValue = dtdAttribute.DefaultValue;
            }
        }


        public bool ChildElementsLoaded
        {
            get
            {
                return childElementsLoaded;
            }
            set
            {
                childElementsLoaded = value;
            }
        }

        public bool HasChildElements
        {
            get
            {
                return hasChildElements;
            }
            set
            {
                hasChildElements = value;
            }
        }

        /// <summary>
        /// Depth-first search through live children; this element itself is not tested. A matching
        /// child is added and its own children are not searched; a non-matching child is searched
        /// recursively. A non-empty list is returned at once, so after the first match deeper
        /// subtrees are skipped and only matching children in loops already running are still
        /// added. With root children X(A, A) then A, all three are returned; with X(Y(A)) then
        /// Z(A), only the first A.
        /// </summary>
        public List<IPC257xStandardInstanceElement> GetChildInstanceElementsByName(string esRootElementName, List<IPC257xStandardInstanceElement> reportElementInstanceElements)
        {
            if(reportElementInstanceElements.Count>0)
            {
                return reportElementInstanceElements;
            }
            int count=this.IPC257xStandardInstanceChildElements.Count;
            for(int i=0;i<count;i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = this.IPC257xStandardInstanceChildElements[i];
                if (childInstanceElement.ElementName == esRootElementName)
                {
                    reportElementInstanceElements.Add(childInstanceElement);
                }
                else
                {
                    childInstanceElement.GetChildInstanceElementsByName(esRootElementName, reportElementInstanceElements);
                }
            }
            return reportElementInstanceElements;
        }

        /// <summary>
        /// Pre-order search of this element and its live descendants for an attribute of DTD type
        /// "ID" whose value equals the given one; returns the first element found, or null. A
        /// non-null lookupElement counts as a result already found and is passed straight back, so
        /// a search starts with null.
        /// </summary>
        public IPC257xStandardInstanceElement GetElementWithIDAttributeEqualTo(string attributeValue, IPC257xStandardInstanceElement lookupElement)
        {
            if (lookupElement != null)
            {
                return lookupElement;
            }
            for (int i = 0, tmpCount = this.IPC257xStandardInstanceAttributes.Count; i < tmpCount; i++)
            {
                IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = this.IPC257xStandardInstanceAttributes[i];
                IPC257xStandardDTDAttribute ipc257xStandardDTDAttribute = ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute;
                if (ipc257xStandardDTDAttribute.AttributeType == "ID")
                {
                    string attributeValueToCompare = ipc257xStandardInstanceAttribute.AttributeValue;
                    if (attributeValueToCompare == attributeValue)
                    {
                        lookupElement = this;
                        return lookupElement;
                    }
                }
            }
            IPC257xStandardInstanceChildElements ipc257xStandardInstanceChildElements = this.IPC257xStandardInstanceChildElements;
            int tmpChildCount = ipc257xStandardInstanceChildElements.Count;
            for (int i = 0; i < tmpChildCount; i++)
            {
                IPC257xStandardInstanceElement ipc257xStandardInstanceElement = ipc257xStandardInstanceChildElements[i];
                lookupElement = ipc257xStandardInstanceElement.GetElementWithIDAttributeEqualTo(attributeValue, lookupElement);
                if (lookupElement != null)
                {
                    return lookupElement;
                }
            }
            return lookupElement;
        }

        /// <summary>
        /// Like GetChildInstanceElementsByName, but tests this element first; when it matches, it
        /// is added and its children are not searched.
        /// </summary>
        public List<IPC257xStandardInstanceElement> GetSelfOrChildInstanceElementsByName(string esRootElementName, List<IPC257xStandardInstanceElement> reportElementInstanceElements)
        {
            if (esRootElementName == this.ElementName)
            {
                reportElementInstanceElements.Add(this);
                return reportElementInstanceElements;
            }
            return GetChildInstanceElementsByName(esRootElementName, reportElementInstanceElements);
        }

        /// <summary>
        /// Returns how many elements pass the name-and-attributes filter below.
        /// </summary>
        internal int GetChildInstanceElementsByNameAndAttributesCount(string elementName, List<KeyValuePair<string, string>> attributes)
        {
            List<IPC257xStandardInstanceElement> reportElementInstanceElements = GetChildInstanceElementsByNameAndAttributes(elementName, attributes);
            return reportElementInstanceElements.Count;
        }

        /// <summary>
        /// Collects candidates into a fresh list, so the early return on a non-empty list only
        /// affects the recursion. It then keeps each candidate whose every listed attribute exists
        /// with exactly the given value. An empty attribute list keeps nothing, because isValid
        /// starts false and no pair is there to set it true.
        /// </summary>
        private List<IPC257xStandardInstanceElement> GetChildInstanceElementsByNameAndAttributes(string elementName, List<KeyValuePair<string, string>> attributes)
        {
            List<IPC257xStandardInstanceElement> reportElementInstanceElements = new List<IPC257xStandardInstanceElement>();
            reportElementInstanceElements = this.GetChildInstanceElementsByName(elementName, reportElementInstanceElements);
            List<IPC257xStandardInstanceElement> validChildInstanceElements = new List<IPC257xStandardInstanceElement>();
            int tmpCount = reportElementInstanceElements.Count;
            for (int i = 0; i < tmpCount; i++)
            {
                IPC257xStandardInstanceElement childInstanceElement = reportElementInstanceElements[i];
                bool isValid = false;
                foreach (KeyValuePair<string, string> keyValuePair in attributes)
                {
                    string attributeName = keyValuePair.Key;
                    // When the candidate has no attribute of that name, the lookup gives null here
                    // and the candidate is rejected.
                    IPC257xStandardInstanceAttribute childInstanceAttribute = childInstanceElement.IPC257xStandardInstanceAttributes[attributeName];
                    if (childInstanceAttribute == null)
                    {
                        isValid = false;
                        break;
                    }
                    string attributeValue = keyValuePair.Value;
                    string childAttributeValue = childInstanceAttribute.AttributeValue;
                    // Ordinal, case-sensitive comparison; a single mismatch rejects the candidate
                    // and ends its loop.
                    if (attributeValue != childAttributeValue)
                    {
                        isValid = false;
                        break;
                    }
                    else
                    {
                        isValid = true;
                    }
                }
                if (isValid)
                {
                    validChildInstanceElements.Add(childInstanceElement);
                }
            }
            return validChildInstanceElements;
        }
    }
}
