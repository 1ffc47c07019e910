/*
 * Holds one attribute value of an instance element together with the DTD attribute definition that
 * governs it. Assigning AttributeValue drives everything else in a fixed order: it blanks
 * dependent lookup targets, pushes key changes to referencing elements, refreshes the element's
 * display name, revalidates, and advances the change state. Validation reads the sibling
 * attributes of the owning element and the shared ID and IDREF element collections. Setting an ID
 * value can also clear "Missing ID" errors that earlier IDREF checks left on other elements, so a
 * reference entered before its target gets resolved later.
 */
using Microsoft.Win32;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace PDXplorer.IPCStandard
{
  public class IPC257xStandardInstanceAttribute
  {
    IPC257xStandardInstanceElement      ipc257xStandardInstanceElement;
    IPC257xStandardDTDAttribute         ipc257xStandardDTDAttribute;
    Validation                          validation;
    /// <summary>
    /// Shared lists of elements that carry ID or IDREF attributes, supplied by the caller; IDREF
    /// checks search the ID list and ID checks search the IDREF list.
    /// </summary>
    IPC257xStandardIDElements           ipc257xStandardIDElements;
    IPC257xStandardIDREFElements        ipc257xStandardIDREFElements;
    StringDictionary                    nameValueCollections;
    string                              attributeName           = "";
    string                              attributeDisplayName    = "";
    string                              attributeValue          = "";
    /// <summary>
    /// Change state as a plain string; SetAttributeState moves "Void" to "New" and "Old" to
    /// "Modified".
    /// </summary>
    string                              attributeState          = "Void";

    /// <summary>
    /// No validation runs here, so the attribute has no errors until its value is assigned or
    /// Validate is called; the value starts empty and the display name is copied once from the DTD
    /// definition.
    /// </summary>
    public IPC257xStandardInstanceAttribute(IPC257xStandardInstanceElement element, IPC257xStandardDTDAttribute ipc257xStandardDTDAttribute, string attributeName, 
      IPC257xStandardIDElements ipc257xStandardIDElements, IPC257xStandardIDREFElements ipc257xStandardIDREFElements)
    {
      this.ipc257xStandardInstanceElement   = element;
      this.ipc257xStandardDTDAttribute      = ipc257xStandardDTDAttribute;
      this.attributeName                    = attributeName;
      this.ipc257xStandardIDElements        = ipc257xStandardIDElements;
      this.ipc257xStandardIDREFElements     = ipc257xStandardIDREFElements;
      
      this.attributeDisplayName             = ipc257xStandardDTDAttribute.AttributeDisplayName;
      this.validation                       = new Validation();
      this.attributeState                   = "Void";

      this.nameValueCollections             = new StringDictionary();
    }

    public IPC257xStandardInstanceElement IPC257xStandardInstanceElement
    {
      get { return this.ipc257xStandardInstanceElement; }
    }

    public IPC257xStandardDTDAttribute IPC257xStandardDTDAttribute
    {
      get { return this.ipc257xStandardDTDAttribute; }
    }

    public string AttributeName
    {
      get { return this.attributeName; }
    }

    public string AttributeDisplayName
    {
      get { return this.attributeDisplayName; }
    }

    public string AttributeValue
    {
      get { return this.attributeValue; }

      // The previous value is captured before the field is overwritten because
      // EnforceReferentialIntegrity needs both values; every assignment, even of an unchanged
      // value, runs the full chain and marks the element modified.
      set
      {
        string oldAttributeValue = this.attributeValue;
        this.attributeValue = value;

        // Only clearing a Lookup attribute blanks its target attributes; a non-empty value leaves
        // them untouched.
        if (this.ipc257xStandardDTDAttribute.AttributeDisplayType == "Lookup" && this.attributeValue == "") 
          this.BlankTargetAttributeValueNull();

        this.EnforceReferentialIntegrity(oldAttributeValue);

        this.ipc257xStandardInstanceElement.ElementDisplayName = ElementEntityDescriptor.GetElementDisplayName(this.ipc257xStandardInstanceElement);

        this.Validate();

        this.SetAttributeState();
      }
    }

    public Validation Validation
    {
      get { return this.validation; }

      set { this.validation = value; }
    }

    public string AttributeState
    {
      get { return this.attributeState; }

      set { this.attributeState = value; }
    }

    /// <summary>
    /// Errors are cleared first so repeated calls do not pile up duplicates; the ID and IDREF
    /// checks are skipped entirely unless the owning element enables them.
    /// </summary>
    public void Validate()
    {
      this.validation.ValidationErrors.Clear();

      this.ValidateRequiredAttribute();

      this.ValidateChoiceAttribute();

      this.ValidateHasOtherAttribute();

      this.ValidateIsOtherAttribute();

      if (this.ipc257xStandardInstanceElement.ValidateIDandIDREF)
        this.ValidateIDREFAttribute();

      if (this.ipc257xStandardInstanceElement.ValidateIDandIDREF)
        this.ValidateIDAttribute();
    }

    /// <summary>
    /// Runs only when the DTD marks this attribute "Yes"; for each key attribute of the named
    /// integrity element it passes the key's old value and this attribute's new value to the IDREF
    /// elements, so references follow a renamed key.
    /// </summary>
    void EnforceReferentialIntegrity(string oldAttributeValue)
    {
      if (this.IPC257xStandardDTDAttribute.EnforceReferentialIntegrity != "Yes")
        return;

      string element = this.ipc257xStandardDTDAttribute.ReferentialIntegrityElement;

      IPC257xStandardDTDReferentialIntegrityElement referentialIntegrityDTDElement = ReferentialIntegrityDescriptor.GetReferentialIntegrityDTDElement(element);

      if (referentialIntegrityDTDElement == null)
        return;

      int referentialIntegrityDTDAttributesCount = referentialIntegrityDTDElement.IPC257xStandardDTDReferentialIntegrityAttributes.Count;

      for (int i=0; i<referentialIntegrityDTDAttributesCount; i++)
      {
        string referentialIntegrityAttribute = referentialIntegrityDTDElement.IPC257xStandardDTDReferentialIntegrityAttributes[i].AttributeName;

        // An element with no attributes ends the whole method, not just this iteration.
        if (this.ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count == 0)
          return;

        // This reads the element's current value of the key attribute before the IDREF elements
        // are updated, and passes it as the old value alongside the new one. When this attribute
        // is itself the key, its field is already overwritten, so the value before the set is used.
        string oldAttributeName = referentialIntegrityAttribute == this.attributeName ? oldAttributeValue : this.ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[referentialIntegrityAttribute].AttributeValue;

        this.ipc257xStandardIDREFElements.EnforceReferentialIntegrity(element, referentialIntegrityAttribute, oldAttributeName, this.attributeValue);
      }
    }

    /// <summary>
    /// The checks run in sequence, so "Void" becomes "New" and the following "New" check keeps it
    /// there; "Old" becomes "Modified" the same way. The element is marked modified whatever the
    /// starting state.
    /// </summary>
    void SetAttributeState()
    {
      if (this.attributeState == "Void")
        this.attributeState = "New";

      if (this.attributeState == "New")
        this.attributeState = "New";

      if (this.attributeState == "Old")
        this.attributeState = "Modified";

      if (this.attributeState == "Modified")
        this.attributeState = "Modified";

      this.ipc257xStandardInstanceElement.MarkModified();
    }

    /// <summary>
    /// Applies only when the DTD default is "#REQUIRED"; an empty string counts as missing.
    /// </summary>
    void ValidateRequiredAttribute()
    {
      if (this.ipc257xStandardDTDAttribute.AttributeDefaultValue != "#REQUIRED")
        return;

      if (this.attributeValue == "")
      {
        ValidationError validationError = new ValidationError();

        validationError.ErrorMessage = "Required Attribute Missing";

        this.validation.ValidationErrors.Add(validationError);
      }
    }

    /// <summary>
    /// An empty value is accepted here and left to the required check. Otherwise the value must
    /// equal one listed choice exactly: with choices "A" and "B", a value of "a" matches neither
    /// and adds "Invalid choice".
    /// </summary>
    void ValidateChoiceAttribute()
    {
      if (this.ipc257xStandardDTDAttribute.AttributeType != "CHOICE")
        return;

      if (this.attributeValue == "")
        return;

      int count = this.ipc257xStandardDTDAttribute.IPC257xStandardDTDAttributeChoices.Count;
      
      for (int i=0; i<count; i++)
      {
        string choice = this.ipc257xStandardDTDAttribute.IPC257xStandardDTDAttributeChoices[i];

        if (choice == this.attributeValue)
          return;
      }

      ValidationError validationError = new ValidationError();
      validationError.ErrorMessage = "Invalid choice";
      this.validation.ValidationErrors.Add(validationError);
    }

    /// <summary>
    /// Revalidates the attribute named by OtherAttribute, if the element has it, so that
    /// attribute's errors reflect this change.
    /// </summary>
    void ValidateHasOtherAttribute()
    {
      if (this.ipc257xStandardDTDAttribute.HasOtherAttribute != "Yes")
        return;

      string attributeName = this.ipc257xStandardDTDAttribute.OtherAttribute;

      IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = this.ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[attributeName];

      if (ipc257xStandardInstanceAttribute != null)
        ipc257xStandardInstanceAttribute.Validate();
    }

    /// <summary>
    /// Pairs this attribute with its complementary one. If the complementary value is "Other", this
    /// one must not be blank; if this one is filled, the complementary value must be "Other". For
    /// example, "x" here with "Foo" there adds "&lt;name&gt; should be Other".
    /// </summary>
    void ValidateIsOtherAttribute()
    {
      if (this.ipc257xStandardDTDAttribute.IsOtherAttribute != "Yes")
        return;

      string  otherAttributeName  = this.ipc257xStandardDTDAttribute.ComplementaryAttribute;

      string  otherAttributeValue = this.ipc257xStandardInstanceElement.GetAttributeValue(otherAttributeName);

      if (this.attributeValue != "")
      {
        if (otherAttributeValue != "Other")
        {
          ValidationError validationError = new ValidationError();
          validationError.ErrorMessage = otherAttributeName + " should be Other";
          this.validation.ValidationErrors.Add(validationError);
        }
      }
      else
      {
        if (otherAttributeValue == "Other")
        {
          ValidationError validationError = new ValidationError();
          validationError.ErrorMessage = "Should not be blank";
          this.validation.ValidationErrors.Add(validationError);
        }
      }
    }

    /// <summary>
    /// Empty references are not checked. A match needs an ID element whose name equals
    /// LinkElementName and whose link attribute holds this exact value; the first match returns
    /// without error.
    /// </summary>
    void ValidateIDREFAttribute()
    {
      if (this.ipc257xStandardDTDAttribute.AttributeType != "IDREF")
        return;

      if (this.attributeValue == "")
        return;

      int count = this.ipc257xStandardIDElements.Count;

      for (int i=0; i<count; i++)
      {
        IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.ipc257xStandardIDElements[i];

        string linkElementName = this.ipc257xStandardDTDAttribute.LinkElementName;

        string elementName = ipc257xStandardInstanceElement.ElementName;

        if (linkElementName == elementName)
        {
          string linkAttributeName = ipc257xStandardInstanceElement.GetAttributeValue(this.ipc257xStandardDTDAttribute.LinkAttributeName);

          if (this.attributeValue == linkAttributeName)
            return;
        }
      }

      ValidationError validationError = new ValidationError();
      validationError.ErrorMessage = "Missing ID";
      this.validation.ValidationErrors.Add(validationError);

      // The element is flagged so a later ID entry knows to look here; this method sets the flag
      // but never clears it.
      this.ipc257xStandardInstanceElement.HasMissingID = true;
    }

    /// <summary>
    /// When an ID value is set, IDREF attributes flagged with a missing ID are searched for one
    /// that names this element type, this attribute, and this value. Its "Missing ID" error is then
    /// dropped without running its full validation again.
    /// </summary>
    void ValidateIDAttribute()
    {
      if (this.ipc257xStandardDTDAttribute.AttributeType != "ID")
        return;

      if (this.attributeValue == "")
        return;

      int count = this.ipc257xStandardIDREFElements.Count;

      for (int i=0; i<count; i++)
      {
        IPC257xStandardInstanceElement ipc257xStandardInstanceElement = this.ipc257xStandardIDREFElements[i];

        // Elements without the flag have no unresolved references, so their attributes are not
        // inspected.
        if (ipc257xStandardInstanceElement.HasMissingID)
        {
          int idrefAttributesCount = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes.Count;

          for (int j=0; j<idrefAttributesCount; j++)
          {
            IPC257xStandardInstanceAttribute ipc257xStandardInstanceAttribute = ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[j];

            if (ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.AttributeType != "IDREF")
              continue;

            string idrefLinkElementName = ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.LinkElementName;
            
            if (idrefLinkElementName != this.ipc257xStandardInstanceElement.ElementName)
              continue;

            string idrefLinkAttributeName = ipc257xStandardInstanceAttribute.IPC257xStandardDTDAttribute.LinkAttributeName;
            
            if (idrefLinkAttributeName != this.attributeName)
              continue;

            string idrefAttributeValue = ipc257xStandardInstanceAttribute.AttributeValue;

            if (idrefAttributeValue != this.attributeValue)
              continue;

            int idrefValidationErrorsCount = ipc257xStandardInstanceAttribute.Validation.ValidationErrors.Count;

            for (int k=0; k<idrefValidationErrorsCount; k++)
            {
              string errorMessage = ipc257xStandardInstanceAttribute.Validation.ValidationErrors[k].ErrorMessage;

              if (errorMessage == "Missing ID")
              {
                // Only the first "Missing ID" error is removed, then the scan stops, so the loop
                // bound captured before removal is never overrun. HasMissingID stays set while
                // another attribute of the element still has an unresolved reference.
                ipc257xStandardInstanceAttribute.Validation.ValidationErrors.RemoveAt(k);
                ipc257xStandardInstanceElement.HasMissingID = Enumerable.Range(0, idrefAttributesCount).Any(a =>
                  ipc257xStandardInstanceElement.IPC257xStandardInstanceAttributes[a].Validation.ValidationErrors.Any(error => error.ErrorMessage == "Missing ID"));
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// For every lookup defined for this element and attribute, each target attribute other than
    /// this one is set to an empty string, so values filled from a cleared lookup key do not
    /// linger.
    /// </summary>
    void BlankTargetAttributeValueNull()
    {
      IPC257xStandardDTDLookupElements lookupElements = LookupDescriptor.GetLookupElements(this.ipc257xStandardInstanceElement.ElementName, this.attributeName);

      for (int j=0; j<lookupElements.Count; j++)
      {
        IPC257xStandardDTDLookupElement lookupElement = lookupElements[j];

        for (int k=0; k<lookupElement.IPC257xStandardDTDLookupAttributes.Count; k++)
        {
          string lookupTargetAttributeName = lookupElement.IPC257xStandardDTDLookupAttributes[k].TargetAttributeName;

          if (this.attributeName == lookupTargetAttributeName)
            continue;

          this.ipc257xStandardInstanceElement.SetAttributeValue(lookupTargetAttributeName, "");
        }
      }
    }
  }
}
