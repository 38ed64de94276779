/*
 * Unity field marker that carries an optional constraint type.
 */
using System;
using UnityEngine;

namespace AlneTix.Attributes
{
    public class GuidAttribute : PropertyAttribute
    {
        public Type? AttributeConstrain {get; private set;}
        /// <summary>
        /// Omitting the argument leaves the constraint null.
        /// </summary>
        public GuidAttribute(Type? constrain = null)
        {
            AttributeConstrain = constrain;
        }
    }
}
