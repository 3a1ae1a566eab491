// Simulated lock (a stand-in for the Duo device, not rebuilt): the Nordic UART service with the text
// commands and the protobuf envelopes of TalviRa.Protocol.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Google.Protobuf;
using TalviRa.Enums;
using TalviRa.Protocol;
using Status = TalviRa.Protocol.CommandResponse.Types.Status;

namespace TalviRa.Locks
{
    public class DuoLock : SimulatedLock
    {
        // The UUIDs of TalviRa.BluetoothSDK DeviceServiceExtensions/DeviceCharacteristicExtensions
        // (NordicUart, NordicUartRX written by the app, NordicUartTX notifying).
        private static readonly Guid UartService = Guid.Parse("6E400001-B5A3-F393-E0A9-E50E24DCCA9E");
        private static readonly Guid UartRx = Guid.Parse("6E400002-B5A3-F393-E0A9-E50E24DCCA9E");
        private static readonly Guid UartTx = Guid.Parse("6E400003-B5A3-F393-E0A9-E50E24DCCA9E");
        private static readonly Regex TextCommand = new Regex(@"^(b|W0|W1|WL|wb|WP:.*|ma[+-]\d+|ru)$", RegexOptions.Singleline);
        private const uint Major = 3, Minor = 9, Build = 0;
        // Raw motor angles the text commands "ma-90" (lock) and "ma+90" (unlock) move to.
        private const int SecureAngle = -90, UnsecureAngle = 90;

        private int _angle;
        private int _operations;
        private ulong _challenge = MessageSerializer.RandomUlong();
        private WiFiState _wifi = WiFiState.Off;
        private string _ssid;
        private MoveProfile _moveProfile = new MoveProfile();
        // The envelope key id of the request being answered; null when it came unencrypted.
        private uint? _replyKeyId;

        public DuoLock(LockSettings settings) : base(settings, 32)
        {
            _angle = IsLocked ? SecureAngle : UnsecureAngle;
        }

        public override string Name => "TalviRa Duo";

        public override IReadOnlyDictionary<Guid, Guid[]> Services { get; } =
            new Dictionary<Guid, Guid[]> { [UartService] = new[] { UartRx, UartTx } };

        public LockState State => _angle < 0 ? LockState.Secure : LockState.Unsecure;

        protected override ushort AdvertisedState => (ushort)State;

        protected override void Received(Guid service, Guid characteristic, byte[] value)
        {
            if (service != UartService || characteristic != UartRx)
            {
                return;
            }

            var text = Encoding.UTF8.GetString(value);
            if (TextCommand.IsMatch(text))
            {
                HandleText(text);
            }
            else
            {
                HandleEnvelope(value);
            }
        }

        private void Send(string line) => Notify(UartService, UartTx, Encoding.UTF8.GetBytes(line));

        /// <summary>
        /// Answers sealed for the app when the request was encrypted, else plain; both carry the
        /// lock's challenge.
        /// </summary>
        private void Send(IMessage message) => Notify(UartService, UartTx, _replyKeyId is uint keyId
            ? message.WrapAndEncrypt(Keys.PrivateKey, AppPublicKey, keyId, _challenge)
            : message.WrapAndSerialize(_challenge));

        private void Send(Status status) => Send(new CommandResponse { Status = status });

        private void HandleText(string text)
        {
            switch (text)
            {
                case "b":
                    Send($"b|{ManufacturerId}|Ver:{Major}.{Minor}.{Build};Addr:{Address}");
                    Send($"A:{_angle};F:{SecureAngle};R:{UnsecureAngle};B:87;C:0;Ver:{Major}.{Minor}.{Build};Mopr:{_operations};Rv:0;Rf:0;W:{(int)_wifi}");
                    break;
                case "W0":
                    _wifi = WiFiState.Off;
                    Send("w0>0");
                    break;
                case "W1":
                    _wifi = _ssid == null ? WiFiState.Ready : WiFiState.Connected;
                    Send($"w1>{(int)_wifi}");
                    break;
                case "WL":
                    Send($"wl>ap found #:{Networks.Length}");
                    foreach (var network in Networks)
                    {
                        Send($"wl>{network.Ssid};{network.Rssi}");
                    }
                    break;
                case "wb":
                    var joined = Networks.FirstOrDefault(n => n.Ssid == _ssid);
                    Send($"wb>{(_wifi == WiFiState.Connected ? -joined.Rssi : -1)}");
                    break;
                case "ru":
                    DropConnection();
                    break;
                default:
                    if (text.StartsWith("WP:"))
                    {
                        var parts = text.Substring(3).Split(':', 2);
                        Send(Join(parts[0], parts.Length > 1 ? parts[1] : string.Empty) ? "wp>connected" : "wp>failed");
                    }
                    else
                    {
                        Move(int.Parse(text.Substring(2)), live: false);
                    }
                    break;
            }
        }

        private bool Join(string ssid, string password)
        {
            var known = Networks.Any(n => n.Ssid == ssid && n.Password == password);
            _ssid = known ? ssid : null;
            _wifi = known ? WiFiState.Connected : WiFiState.NotConnected;
            return known;
        }

        /// <summary>
        /// Turns the motor to the raw angle in steps, reporting each step as a text line
        /// "A:angle;M:1|2;C:current" or a LockLiveState, and the stop with M:0.
        /// </summary>
        private void Move(int target, bool live)
        {
            _operations++;
            while (_angle != target)
            {
                var direction = Math.Sign(target - _angle);
                _angle += direction * Math.Min(10, Math.Abs(target - _angle));
                if (live)
                {
                    Send(new LockLiveState { Angle = _angle, Current = 120 });
                }
                else
                {
                    Send($"A:{_angle};M:{(direction > 0 ? 1 : 2)};C:120");
                }
                Thread.Sleep(20);
            }

            if (!live)
            {
                Send($"A:{_angle};M:0;C:0");
            }
        }

        private void HandleEnvelope(byte[] data)
        {
            Telegram telegram;
            try
            {
                var envelope = Envelope.Parser.ParseFrom(data);
                _replyKeyId = null;
                if (envelope.IsEncrypted && AppPublicKey == null)
                {
                    Send(Status.Unauthorized);
                    return;
                }

                telegram = MessageSerializer.DecryptAndUnwrap(data, Keys.PrivateKey, AppPublicKey);
                if (envelope.IsEncrypted)
                {
                    _replyKeyId = envelope.PublicKeyId;
                }
            }
            catch (Exception)
            {
                // Not an envelope, or sealed with a key the lock has not learnt.
                Send(Status.Unauthorized);
                return;
            }

            if (_replyKeyId != null && telegram.Challenge != _challenge)
            {
                Send(Status.IncorrectChallenge);
                return;
            }

            IMessage request;
            try
            {
                request = telegram.ParseMessage();
            }
            catch (Exception)
            {
                Send(Status.NotImplemented);
                return;
            }

            Answer(request, _replyKeyId != null);
        }

        private void Answer(IMessage request, bool encrypted)
        {
            switch (request)
            {
                case ReadRequest read when read.Type == MessageType.DeviceInfo:
                    Send(new DeviceInfo
                    {
                        Major = Major, Minor = Minor, Build = Build, Bootloader = 4, Softdevice = 256,
                        PublicKey = ByteString.CopyFrom(Keys.PublicKey)
                    });
                    break;
                case StartSetup setup:
                    if (SetupMode)
                    {
                        AppPublicKey = setup.PublicKey.ToByteArray();
                    }
                    Send(SetupMode ? Status.Success : Status.Fail);
                    break;
                case EnterDfuMode _:
                    Send(Status.Success);
                    DropConnection();
                    break;
                case var _ when !encrypted:
                    Send(Status.Unauthorized);
                    break;
                case ReadRequest read when read.Type == MessageType.ReadLockState:
                    Send(new ReadLockState { State = State });
                    break;
                case ReadRequest read when read.Type == MessageType.MoveProfile:
                    Send(_moveProfile);
                    break;
                case SetupCode code:
                    var right = SetupMode && code.Code.ToByteArray().SequenceEqual(CorrectSetupCode);
                    SetupMode &= !right;
                    Send(right ? Status.Success : Status.Fail);
                    break;
                case MoveLock move:
                    Move(move.IsRelative ? _angle + move.Angle : move.Angle, live: true);
                    Send(Status.Success);
                    break;
                case WiFiSettings settings:
                    Send(Join(settings.Ssid, settings.Password) ? Status.Success : Status.Fail);
                    break;
                case WiFiOtaUpdate update:
                    Send(_wifi == WiFiState.Connected && !string.IsNullOrEmpty(update.Url) ? Status.Success : Status.Error);
                    break;
                case MoveProfile profile:
                    _moveProfile = profile;
                    Send(Status.Success);
                    break;
                case WiFiSetMode _:
                case LockMotorSettings _:
                case TestRequest _:
                case Identify _:
                    Send(Status.Success);
                    break;
                case Reboot _:
                    Send(Status.Success);
                    Restart();
                    break;
                case FactoryReset _:
                    Send(Status.Success);
                    SetupMode = true;
                    AppPublicKey = null;
                    _ssid = null;
                    _wifi = WiFiState.Off;
                    Restart();
                    break;
                default:
                    Send(Status.NotImplemented);
                    break;
            }
        }

        /// <summary>
        /// A restarted lock draws a new challenge and drops the connection.
        /// </summary>
        private void Restart()
        {
            _challenge = MessageSerializer.RandomUlong();
            DropConnection();
        }
    }
}
