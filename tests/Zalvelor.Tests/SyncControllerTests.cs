/*
 * Exercises SyncController.DoTheJob and LoadGroups through nested test doubles: a source whose
 * returned list or thrown exception comes from a delegate, a mapper that runs every converter on
 * every phone, and a destination that records the order of its calls. Each test checks the
 * SyncStatus that comes back and which destination calls were made, covering the normal path,
 * empty and null input, cancellation before and after Init, and each exception type.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Globals;

namespace Zalvelor.Tests
{
    public class SyncControllerTests
    {
        /// <summary>
        /// Concrete SyncSettings fixed to SyncType.Syncml, so tests can build settings without
        /// further arguments.
        /// </summary>
        private sealed class Settings : SyncSettings
        {
            public Settings() : base(SyncType.Syncml) { }
        }

        /// <summary>
        /// Each getter just invokes its delegate, so a test can return a list, null, or throw from
        /// inside the controller's call to the source.
        /// </summary>
        private sealed class Source : ISyncSource
        {
            public Func<IList<BaseContact>> Contacts;
            public Func<IList<string>> Groups;
            public IList<BaseContact> GetSyncElements(SyncSettings syncSetting) { return Contacts(); }
            public IList<string> FetchGroups(SyncSettings syncSetting) { return Groups(); }
        }

        /// <summary>
        /// Mutates the numbers in place, applying the converters in order to each phone of each
        /// contact; RunBeforeNormalization is not consulted here.
        /// </summary>
        private sealed class Mapper : IContactMapper
        {
            public void DoMapping(IList<BaseContact> sourceContacts, IEnumerable<INumberConverter> converters)
            {
                foreach (var contact in sourceContacts)
                    foreach (var phone in contact.PhoneCollection)
                        foreach (var converter in converters)
                            phone.Number = converter.Convert(phone.Number);
            }
        }

        /// <summary>
        /// Prepends "+1", so a saved "555" becoming "+1555" shows the mapper ran before Save.
        /// </summary>
        private sealed class Prefix : INumberConverter
        {
            public string Convert(string sourceNumber) { return "+1" + sourceNumber; }
            public bool RunBeforeNormalization { get { return false; } }
        }

        /// <summary>
        /// Calls holds the method names in call order, and Saved keeps the list handed to Save for
        /// inspection.
        /// </summary>
        private sealed class Destination : ISyncDestination
        {
            public readonly List<string> Calls = new List<string>();
            public IList<BaseContact> Saved;
            public void Init(SyncSettings syncSettings) { Calls.Add("Init"); }
            public void Save(IList<BaseContact> destinationContacts) { Calls.Add("Save"); Saved = destinationContacts; }
            public void Close() { Calls.Add("Close"); }
        }

        /// <summary>
        /// Without a cancelCheck it uses a fresh CancelCheck(true), which these tests treat as not
        /// cancelled; every run passes the single Prefix converter and trial-licence settings.
        /// </summary>
        private static SyncStatus Run(Func<IList<BaseContact>> contacts, ISyncDestination destination, CancelCheck cancelCheck = null)
        {
            var controller = new SyncController(new Source { Contacts = contacts }, destination, new Mapper(),
                cancelCheck ?? new CancelCheck(true));
            return controller.DoTheJob(new Settings { IsTrialLicense = true }, new INumberConverter[] { new Prefix() });
        }

        [Fact]
        public void DoTheJob_MapsSourceContactsAndSavesThemToTheDestination()
        {
            var destination = new Destination();
            var status = Run(() => new List<BaseContact> { new BaseContact("Jan").SafeAdd("Mobile", "555") }, destination);

            Assert.Equal(SyncReturnType.Success, status.ResultStatus);
            // The destination must be initialised, then given the contacts, then closed, in
            // exactly this order.
            Assert.Equal(new[] { "Init", "Save", "Close" }, destination.Calls);
            Assert.Equal("+1555", destination.Saved[0].PhoneCollection[0].Number);
        }

        [Fact]
        public void DoTheJob_EmptyListSucceedsWithoutTouchingTheDestination_NullListIsASystemError()
        {
            var destination = new Destination();
            // An empty list returns Success before Init, so the destination is never touched.
            Assert.Equal(SyncReturnType.Success, Run(() => new List<BaseContact>(), destination).ResultStatus);
            Assert.Empty(destination.Calls);

            // The same destination is reused; a null list is reported as a generic error with the
            // log shown rather than thrown.
            var status = Run(() => null, destination);
            Assert.Equal(SyncReturnType.Error, status.ResultStatus);
            Assert.Equal("System error.", status.ErrorMessage);
            Assert.True(status.ShowLog);
        }

        [Fact]
        public void DoTheJob_MapsEachFailureToItsStatus()
        {
            var destination = new Destination();
            var cancel = new CancelCheck(true);
            // Cancelled before the run, so CanceledByUser wins even though an empty list would
            // otherwise succeed.
            cancel.Cancel();
            Assert.Equal(SyncReturnType.CanceledByUser, Run(() => new List<BaseContact>(), destination, cancel).ResultStatus);

            Assert.Equal(SyncReturnType.InvalidUserNamePassword,
                Run(() => { throw new ZalvelorAuthenticationException(); }, destination).ResultStatus);

            var plain = Run(() => { throw new ZalvelorApplicationException("Server down"); }, destination);
            Assert.Equal(SyncReturnType.Error, plain.ResultStatus);
            Assert.Equal("Server down", plain.ErrorMessage);

            // The second constructor argument wraps the message in a support text and sets
            // ShowLog, while the plain form passes the message through unchanged.
            var withSupport = Run(() => { throw new ZalvelorApplicationException("Server down", true); }, destination);
            Assert.StartsWith("An error during synchronization: Server down. Please contact", withSupport.ErrorMessage);
            Assert.True(withSupport.ShowLog);
            // None of the cancelled or failing runs above reached Init.
            Assert.Empty(destination.Calls);
        }

        [Fact]
        public void DoTheJob_ClosesTheDestinationWhenCancelledAfterInit()
        {
            var cancel = new CancelCheck(true);
            var destination = new Destination();
            var status = Run(() => new List<BaseContact> { new BaseContact("Jan").SafeAdd("Home", "1") },
                new CancellingDestination(cancel, destination), cancel);

            Assert.Equal(SyncReturnType.CanceledByUser, status.ResultStatus);
            // Cancelling inside Init makes the controller skip Save but still call Close.
            Assert.Equal(new[] { "Init", "Close" }, destination.Calls);
        }

        /// <summary>
        /// Wraps Destination and sets the shared CancelCheck right after Init, simulating a user
        /// cancelling mid-run.
        /// </summary>
        private sealed class CancellingDestination : ISyncDestination
        {
            private readonly CancelCheck cancel;
            private readonly Destination inner;
            public CancellingDestination(CancelCheck cancel, Destination inner) { this.cancel = cancel; this.inner = inner; }
            public void Init(SyncSettings syncSettings) { inner.Init(syncSettings); cancel.Cancel(); }
            public void Save(IList<BaseContact> destinationContacts) { inner.Save(destinationContacts); }
            public void Close() { inner.Close(); }
        }

        [Fact]
        public void LoadGroups_NullIsAnErrorAndAListGivesTheGroups()
        {
            var source = new Source { Groups = () => null };
            var controller = new SyncController(source, new Destination(), new Mapper(), new CancelCheck(true));
            Assert.Equal(SyncReturnType.Error, controller.LoadGroups(new Settings()).ResultStatus);

            source.Groups = () => new List<string> { "Friends", "Work" };
            // A null group list yields Error, while a real list yields the SyncStatusGroups
            // subtype with the groups in source order.
            var groups = Assert.IsType<SyncStatusGroups>(controller.LoadGroups(new Settings()));
            Assert.Equal(SyncReturnType.Success, groups.ResultStatus);
            Assert.Equal(new[] { "Friends", "Work" }, groups.Groups);
        }
    }
}
