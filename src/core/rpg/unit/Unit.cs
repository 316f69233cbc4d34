/*
 * Adds events and perks to CoreRPGObject. Each unit owns a VGEventDispatcher whose target is the
 * unit, and addEventListener, removeEventListener and dispatchEvent pass straight through to it.
 * Perk triggers go to the PerkManager, and perk links only move a counter. The other virtual
 * members are empty hooks for subclasses to fill.
 */
using System;
using com.galmetia.app.common;
using com.galmetia.geometry;
using com.galmetia.types;
using com.quarevex.events;
using core.common.perk;
using core.common.perk.management;

namespace core.rpg.unit
{
    /// <summary>
    /// A unit: an RPG object with an id, its perks and its events. Listeners added here get the
    /// unit as the event's currentTarget.
    /// </summary>
    public class Unit : CoreRPGObject, IIdentified, IEventDispatcher
    {
        protected VGLong _id;
        /// <summary>
        /// Not assigned in this class, so a subclass has to set it before trigger is called.
        /// </summary>
        protected PerkManager _perkManager;
        private VGEventDispatcher _dispatcher;
        /// <summary>
        /// Perks pointing at this unit (Perk.addLinkToUnit), which keep it from being deleted.
        /// </summary>
        private int _links;

        public Unit()
        {
            _dispatcher = new VGEventDispatcher();
            // Events sent through the inner dispatcher then report this unit, not the dispatcher,
            // as their currentTarget.
            _dispatcher.TargetOverride = this;
        }

        public virtual void uninit()
        {
        }

        public virtual void tick()
        {
        }

        /// <summary>
        /// Every target counts as in sight unless a subclass overrides this.
        /// </summary>
        public virtual bool inSight(ObjectInSpace target)
        {
            return true;
        }

        public virtual VGLong id
        {
            get { return _id; }
            set { _id = value; }
        }

        public PerkManager perkManager
        {
            get { return _perkManager; }
        }

        public void trigger(int triggerType, CoreRPGObject caller)
        {
            _perkManager.trigger(triggerType, caller);
        }

        /// <summary>
        /// Only the count goes up; the perk argument is not stored, so removeLink must be called
        /// once for each addLink.
        /// </summary>
        public void addLink(Perk perk)
        {
            _links++;
        }

        public void removeLink(Perk perk)
        {
            _links--;
        }

        public virtual void beforePerkAdded(Perk perk)
        {
        }

        public virtual void onPerkAdded(Perk perk)
        {
        }

        public virtual void beforePerkDeleted(Perk perk)
        {
        }

        public virtual void onPerkDeleted(Perk perk)
        {
        }

        public void addEventListener(string type, Action<VGEvent> handler)
        {
            _dispatcher.addEventListener(type, handler);
        }

        public void removeEventListener(string type, Action<VGEvent> handler)
        {
            _dispatcher.removeEventListener(type, handler);
        }

        public void dispatchEvent(VGEvent e)
        {
            _dispatcher.dispatchEvent(e);
        }
    }
}
