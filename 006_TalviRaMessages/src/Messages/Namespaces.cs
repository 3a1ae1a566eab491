// MessageFactory imports these; every message class lives in TalviRa.Messages.
namespace TalviRa.Messages.Messages.Debug { }
namespace TalviRa.Messages.Messages.Authenticated { }
namespace TalviRa.Messages.Messages.BLE2.Setup { }
namespace TalviRa.Messages.Messages.Settings { }
namespace TalviRa.Messages.Messages.Communication { }
namespace TalviRa.Messages.Messages.Ranged { }
namespace TalviRa.Messages.Messages.WiFi { }
namespace TalviRa.Messages.Messages.Miscellaneous { }
namespace TalviRa.Messages.Messages.Telemetry { }
namespace TalviRa.Messages.Messages.UnoTelemetry { }
namespace TalviRa.Messages.Messages.UnoTelemetry.Commands { }
namespace TalviRa.Messages.Messages.UnoTelemetry.Commands.Events { }
namespace TalviRa.Messages.Messages.Setup { }
