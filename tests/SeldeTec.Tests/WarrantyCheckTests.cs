namespace SeldeTec.Tests
{
    using System;
    using System.Security.Authentication;

    using SeldeTec.Application.Model;
    using SeldeTec.Connectivity;
    using SeldeTec.DeviceConnection;
    using SeldeTec.Logics.Common.Errors;

    using Xunit;

    using UsbConnectivity = SeldeTec.Connectivity.Connectivity;

    using WarrantyState = SeldeTec.DeviceConnection.WarrantyCheckLogic.WarrantyData.WarrantyState;
    using VidState = SeldeTec.DeviceConnection.WarrantyCheckLogic.VidData.VidState;

    [Collection("Shared")]
    public class WarrantyCheckTests : IClassFixture<WebServiceFixture>, IDisposable
    {
        private readonly UsbConnectivity connectivity = new UsbConnectivity();

        private readonly Device device = new Device("warranty-a") { Imei = "351111111111111" };

        private readonly WarrantyCheckLogic logic;

        public WarrantyCheckTests(WebServiceFixture server)
        {
            server.Write(@"<data>
                <warranty imei='351111111111111' status='Y' />
                <warranty imei='352222222222222' status='N' />
                <user name='ann' password='secret' />
                <vid imei='351111111111111' number='VID-77' activationDate='2016-03-01' />
              </data>");
            UsbConnectivity.Connect(this.device);
            this.connectivity.Select(this.device.ConnectionId);
            this.logic = new WarrantyCheckLogic(this.connectivity) { WarrantyLocation = "en-GB", Asv = new Asv { AsvNumber = "A1", CountryCode = "GB" } };
        }

        public void Dispose()
        {
            UsbConnectivity.Disconnect(this.device.ConnectionId);
            this.connectivity.Dispose();
        }

        [Fact]
        public void CredentialsAreCheckedWithTheSupplyChainServer()
        {
            int changes = 0;
            this.logic.ConnectionStatusChanged += (s, e) => changes++;
            this.logic.SetCredentials("ann", "wrong", false);
            Assert.IsType<WrongCredentialsSingInError>(this.logic.CheckCredentialsAsync().Result);
            Assert.False(this.logic.ConnectionEstablished);

            this.logic.SetCredentials("ann", "secret", true);
            Assert.Null(this.logic.CheckCredentialsAsync().Result);
            Assert.True(this.logic.ConnectionEstablished);
            Assert.Equal(1, changes);

            this.logic.ResetCredentials();
            Assert.False(this.logic.ConnectionEstablished);
            Assert.Null(this.logic.UserName);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void WarrantyIsAskedOncePerLocation()
        {
            this.logic.CheckWarrantyAsync().Wait();
            Assert.Equal(WarrantyState.ValidInThisCountry, this.logic.Warranty.State);

            this.device.Imei = "352222222222222";
            this.logic.CheckWarrantyAsync().Wait();
            Assert.Equal(WarrantyState.ValidInThisCountry, this.logic.Warranty.State);
            this.logic.WarrantyLocation = "fi-FI";
            this.logic.CheckWarrantyAsync().Wait();
            Assert.Equal(WarrantyState.OutOfWarranty, this.logic.Warranty.State);

            this.device.Imei = "359999999999999";
            this.logic.WarrantyLocation = "de-DE";
            this.logic.CheckWarrantyAsync().Wait();
            Assert.Equal(WarrantyState.NotValid, this.logic.Warranty.State);
            Assert.NotNull(this.logic.Warranty.Exception);
            this.device.Imei = "351111111111111";
            this.logic.CheckWarrantyAsync().Wait();
            Assert.Equal(WarrantyState.ValidInThisCountry, this.logic.Warranty.State);

            this.logic.ResetDeviceInfo();
            Assert.Equal(WarrantyState.NotChecked, this.logic.Warranty.State);
        }

        [Fact]
        public void VidNeedsASignInAndComesWithItsDate()
        {
            this.logic.CheckVidAsync().Wait();
            Assert.Equal(VidState.NotChecked, this.logic.Vid.State);
            Assert.IsType<InvalidCredentialException>(this.logic.Vid.Exception);

            this.logic.SetCredentials("ann", "secret", false);
            Assert.Null(this.logic.CheckCredentialsAsync().Result);
            this.logic.CheckVidAsync().Wait();
            Assert.Equal(VidState.Valid, this.logic.Vid.State);
            Assert.True(this.logic.Vid.IsValid());
            Assert.Equal("VID-77", this.logic.Vid.Number);
            Assert.Equal("2016-03-01", this.logic.Vid.ActivationDate);
        }
    }
}
