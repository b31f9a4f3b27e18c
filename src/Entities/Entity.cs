/*
 * Gives scene nodes a controller reference and a public Start that runs the overridable OnStart
 * hook, which subclasses extend after calling base.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Entity : Node
    {
        [Header("Entity references")]
        public Controller controller;

        public virtual void Start()
        {
            OnStart();
        }

        protected virtual void OnStart()
        {

        }
    }
}
