/*
 * Holds the settings that describe one attribute and a list of those descriptions that can be read
 * by position or found by attribute name. Every setting starts as an empty string, so an unset
 * value reads back as "" rather than null. Items go into the collection through Add and come back
 * cast from its untyped base list.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace PDXplorer.IPCStandard
    {
    /// <summary>
    /// Yes/no style settings such as HasOtherAttribute, IsOtherAttribute and
    /// EnforceReferentialIntegrity are held as text rather than bool, so any test on them is a
    /// string comparison.
    /// </summary>
    public class AttributeEntityDescription
        {
        // Instance Variables
        string attributeName = "";
        string attributeDisplayName = "";
        string attributeDisplayType = "";
        string linkElementName = "";
        string linkAttributeName = "";
        string lookup = "";
        string lookupElement = "";
        string lookupAttribute = "";
        string lookupIDREF = "";
        string hasOtherAttribute = "";
        string otherAttribute = "";
        string isOtherAttribute = "";
        string complementaryAttribute = "";
        string defaultValue = "";
        string enforceReferentialIntegrity = "";
        string referentialIntegrityElement = "";


        // Properties 
        public string AttributeName { get { return attributeName; } set { attributeName = value; } }
        /// <summary>
        /// Each setter here stores the value exactly as given, with no check, so any text is
        /// accepted.
        /// </summary>
        public string AttributeDisplayName { get { return attributeDisplayName; } set { attributeDisplayName = value; } }
        public string AttributeDisplayType { get { return attributeDisplayType; } set { attributeDisplayType = value; } }
        public string LinkElementName { get { return linkElementName; } set { linkElementName = value; } }
        public string LinkAttributeName { get { return linkAttributeName; } set { linkAttributeName = value; } }
        public string Lookup { get { return lookup; } set { lookup = value; } }
        public string LookupElement { get { return lookupElement; } set { lookupElement = value; } }
        public string LookupAttribute { get { return lookupAttribute; } set { lookupAttribute = value; } }
        public string LookupIDREF { get { return lookupIDREF; } set { lookupIDREF = value; } }
        public string HasOtherAttribute { get { return hasOtherAttribute; } set { hasOtherAttribute = value; } }
        public string OtherAttribute { get { return otherAttribute; } set { otherAttribute = value; } }
        public string IsOtherAttribute { get { return isOtherAttribute; } set { isOtherAttribute = value; } }
        public string ComplementaryAttribute { get { return complementaryAttribute; } set { complementaryAttribute = value; } }
        public string DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
        public string EnforceReferentialIntegrity { get { return enforceReferentialIntegrity; } set { enforceReferentialIntegrity = value; } }
        public string ReferentialIntegrityElement { get { return referentialIntegrityElement; } set { referentialIntegrityElement = value; } }


        }
    /// <summary>
    /// Builds on CollectionBase, whose List holds untyped objects; the indexers cast entries back
    /// to AttributeEntityDescription.
    /// </summary>
    public class AttributeEntityDescriptions : System.Collections.CollectionBase
        {

        // Indexers for this collection take either an Int32 index or a string attributeNamePassed
        public AttributeEntityDescription this[Int32 index]
            {
            get
                {
                // The index goes straight to the base list, which throws
                // ArgumentOutOfRangeException for anything outside 0 to Count-1.
                return ((AttributeEntityDescription)this.List[index]);
                }
            }

        public AttributeEntityDescription this[string attributeNamePassed]
            {
            get
                {
                // Scans in insertion order and returns the first match, so when two entries share
                // a name the later one is never reached here; a miss costs a full pass and yields
                // null.
                foreach (AttributeEntityDescription attributeEntityDescriptionToCheck in this)
                    {
                    // String == is ordinal and case-sensitive, so asking for "Name" will not find
                    // an entry named "name".
                    if (attributeEntityDescriptionToCheck.AttributeName == attributeNamePassed)
                        {
                        // Found it - so return it
                        return (attributeEntityDescriptionToCheck);
                        }
              
                    }
                // Didn't find it so return null
                return (null);
                }
            }

        public void Add(AttributeEntityDescription attributeEntityDescription)
            {
            // Appends to the end without checking names, which is how duplicate names can arise.
            List.Add(attributeEntityDescription);
            }

        }
    }
