/*
 * Declares the entry points of the native RKS-USB.dll and the structs that mirror its CAN message
 * layout. Most calls pass raw pointers, so callers need unsafe code and must supply memory for the
 * library to write into, such as a can_msg_t for RKSCANRx or a byte buffer for the version and
 * serial strings.
 */
using System.Runtime.InteropServices;

namespace _2017_06_06_RKS_CAN_USB
{
    class RKS_USB
    {

        /**************************************************************
          TYPES
        ***************************************************************/

        /* RKS-USB Frame Type */
        public enum FRAME_TYPE
        {
            NORMAL    = 1,
            RTR       = 2,
            NORMAL_EXT = 3,
            RTR_EXT   = 4,
            ERR       = 5
        };

        public unsafe struct can_data_t
        {
            public int dwID;
            public byte byDLC;
            /// <summary>
            /// The fixed buffer keeps the eight data bytes inline in the struct, which needs an
            /// unsafe context.
            /// </summary>
            public fixed byte byData[8];
        };

        public struct can_err_t
        {
            public char cError;
        };

        [StructLayout(LayoutKind.Explicit)]
        public struct can_union_t
        {
            /// <summary>
            /// Both views start at offset 0 and share the same memory, so a write through one
            /// changes what the other reads.
            /// </summary>
            [FieldOffset(0)]
            public can_data_t sData;
            [FieldOffset(0)]
            public can_err_t sErr;
        };

        public struct can_msg_t
        {
            public char cType;
            public int iTimeStamp;
            public can_union_t uFrm;
        };

        [DllImport("RKS-USB.dll", EntryPoint = "RKSInitialize")]
        public static extern bool RKSInitialize();

        [DllImport("RKS-USB.dll", EntryPoint = "RKSSetTimeouts")]
        public static extern bool RKSSetTimeouts(int dwMsTimeoutRead, int dwMsTimeoutWrite);

        [DllImport("RKS-USB.dll", EntryPoint = "RKSGetVersion")]
        public unsafe static extern bool RKSGetVersion(byte *versionPtr, int dwSize);

        [DllImport("RKS-USB.dll", EntryPoint = "RKSGetSerial")]
        public unsafe static extern bool RKSGetSerial(byte *sSerialPtr, int dwSize);

        [DllImport("RKS-USB.dll", EntryPoint = "RKSCANGetUb")]
        public unsafe static extern bool RKSCANGetUb(uint *pdwVoltage_mV);

        [DllImport("RKS-USB.dll", EntryPoint = "RKSCANClose")]
        public static extern bool RKSCANClose();

        [DllImport("RKS-USB.dll", EntryPoint = "RKSCANOpen")]
        public static extern bool RKSCANOpen(uint dwBitrate);

        /// <summary>
        /// The native side fills *pMsg in place, so the pointer must stay valid for the whole call.
        /// </summary>
        [DllImport("RKS-USB.dll", EntryPoint = "RKSCANRx")]
        public unsafe static extern bool RKSCANRx(can_msg_t *pMsg);

        [DllImport("RKS-USB.dll", EntryPoint = "RKSFree")]
        public static extern bool RKSFree();

    }
}
