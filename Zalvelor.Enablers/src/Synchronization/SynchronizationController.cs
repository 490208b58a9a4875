using System.Collections.Generic;
using System.Linq;
using Zalvelor.Controller;
using Zalvelor.Skype;

namespace Zalvelor.Enablers.Synchronization
{
    public class SynchronizationController
    {
        /// <summary>
        /// Gets the synchonization result.
        /// </summary>
        /// <param name="synchronizationId">The synchronization id (destination specific).</param>
        /// <param name="sourceContacts">The source contacts.</param>
        /// <returns></returns>
        public ContactComparisionResult GetSynchonizationResult(string synchronizationId, IList<BaseContact> sourceContacts)
        {
            // Callers always get null here, whatever the source contacts are.
            return null;
        }


        /// <summary>
        /// Compares the contacts lists.
        /// </summary>
        /// <param name="savedSkypeContacs">The saved skype contacs.</param>
        /// <param name="newSkypeContacs">The new skype contacs.</param>
        /// <returns>List of contact which should be deleted and should be added or changed.</returns>
        private static ContactComparisionResult CompareContactsLists(IList<SkypeContact> savedSkypeContacs, IEnumerable<SkypeContact> newSkypeContacs)
        {
            // A saved contact is deleted when no new contact has the same UserName, so contacts
            // are matched by UserName alone here.
            var contactToDelete = savedSkypeContacs.Where(x=> !newSkypeContacs.Any(x1=>x1.UserName == x.UserName)).ToList();

            // Uses Contains, so a contact whose equality differs only in its name or other fields
            // counts as new and lands in the add-or-change list.
            var contactsToAdd = newSkypeContacs.Where(x => !savedSkypeContacs.Contains(x)).ToList();


            return new ContactComparisionResult(contactToDelete, contactsToAdd);
        }
    }


    /// <summary>
    /// Pairs the contacts to remove with the contacts to add or change for one synchronization.
    /// </summary>
    public class ContactComparisionResult
    {
        /// <summary>
        /// With only one list given, nothing is marked for deletion: the delete list is empty, not
        /// null.
        /// </summary>
        public ContactComparisionResult(IList<SkypeContact> addedOrChangedContacts) : this(new List<SkypeContact>(), addedOrChangedContacts)
        {
        }

        public ContactComparisionResult(IList<SkypeContact> deletedContacts, IList<SkypeContact> addedOrChangedContacts)
        {
            ContactsToDelete = deletedContacts;
            ContactsToAddOrChange = addedOrChangedContacts;
        }

        public IList<SkypeContact> ContactsToDelete { get; private set; }

        public IList<SkypeContact> ContactsToAddOrChange { get; private set; }
    }
}
