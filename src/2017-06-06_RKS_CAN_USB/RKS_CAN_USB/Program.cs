/*
 * Connects to an RKS-USB CAN adapter, prints its version, serial and Ub, opens the bus, then
 * prints received frames until a receive call returns false, and closes the bus.
 */
using System;
using static _2017_06_06_RKS_CAN_USB.RKS_USB;

namespace _2017_06_06_RKS_CAN_USB
{
    class Program
    {
        static unsafe int Main(string[] args)
        {
            if (!RKSInitialize())
            {
                Console.WriteLine("No RKS-USB adapter found");
                return 1;
            }
            byte* version = stackalloc byte[64], serial = stackalloc byte[64];
            // The bit rate comes from the first argument, or 500000 if there is none; a
            // non-numeric argument makes uint.Parse throw.
            uint ub, bitrate = args.Length > 0 ? uint.Parse(args[0]) : 500000;
            RKSGetVersion(version, 64);
            RKSGetSerial(serial, 64);
            RKSCANGetUb(&ub);
            Console.WriteLine($"Version {new string((sbyte*)version)}, serial {new string((sbyte*)serial)}, Ub {ub} mV");
            RKSSetTimeouts(1000, 1000);
            if (!RKSCANOpen(bitrate))
            {
                Console.WriteLine($"CAN bus not opened at {bitrate} bit/s");
                RKSFree();
                return 1;
            }
            can_msg_t msg;
            while (RKSCANRx(&msg))
            {
                var type = (FRAME_TYPE)msg.cType;
                var d = msg.uFrm.sData;
                // Error frames show their code in hex; data frames show ID, DLC and the first DLC
                // bytes, e.g. ID 0x123, DLC 2 gives "123 2 0A0B".
                Console.WriteLine($"{msg.iTimeStamp} {type} " + (type == FRAME_TYPE.ERR ? $"error {(int)msg.uFrm.sErr.cError:X}"
                    : $"{d.dwID:X} {d.byDLC} {Convert.ToHexString(new ReadOnlySpan<byte>(d.byData, d.byDLC))}"));
            }
            // The bus is closed before the adapter is freed.
            RKSCANClose();
            RKSFree();
            return 0;
        }
    }
}
