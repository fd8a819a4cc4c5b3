// Stand-in for Blazor.BroadcastChannel's script: joins a browser BroadcastChannel and hands its messages to .NET.
export function join(name, dotnetRef) {
    const channel = new BroadcastChannel(name);
    channel.onmessage = e => dotnetRef.invokeMethodAsync('OnMessage', JSON.stringify(e.data));
    return channel;
}

export function post(channel, json) {
    channel.postMessage(JSON.parse(json));
}

export function leave(channel) {
    channel.onmessage = null;
    channel.close();
}
