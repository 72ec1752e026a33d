/*
 * Describes where a matched game takes place. It holds room and scene ids, a url string and
 * separate TCP and UDP port numbers. All five fields are required, so protobuf-net writes each one
 * on every serialize.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"MatchSuccessProtoServerPush")]
    public class MatchSuccessProtoServerPush : IExtensible
    {
        private int _roomId;
        [ProtoMember(1, IsRequired = true, Name = @"roomId", DataFormat = DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }
        private int _sceneId;
        [ProtoMember(2, IsRequired = true, Name = @"sceneId", DataFormat = DataFormat.TwosComplement)]
        public int sceneId
        {
            get { return _sceneId; }
            set { _sceneId = value; }
        }
        /// <summary>
        /// Sent as a length-delimited UTF-8 string in field 3. The class does not check its format.
        /// </summary>
        private string _url;
        [ProtoMember(3, IsRequired = true, Name = @"url", DataFormat = DataFormat.Default)]
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }
        /// <summary>
        /// The TCP port travels as a plain int varint. Nothing here limits it to the 0 to 65535
        /// port range.
        /// </summary>
        private int _tcpPort;
        [ProtoMember(4, IsRequired = true, Name = @"tcpPort", DataFormat = DataFormat.TwosComplement)]
        public int tcpPort
        {
            get { return _tcpPort; }
            set { _tcpPort = value; }
        }
        /// <summary>
        /// The UDP port is sent separately from tcpPort, so the two can differ. For example,
        /// tcpPort 9000 and udpPort 9001 are two independent varints.
        /// </summary>
        private int _udpPort;
        [ProtoMember(5, IsRequired = true, Name = @"udpPort", DataFormat = DataFormat.TwosComplement)]
        public int udpPort
        {
            get { return _udpPort; }
            set { _udpPort = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
