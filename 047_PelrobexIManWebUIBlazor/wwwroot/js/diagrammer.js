// The Design page's diagram (047 Pages/Design): the palette of transform types and the integration's transforms
// drawn as SVG nodes with a link from each transform to its children. A palette item clicked adds a transform
// (as an entry node, or as a child of the selected transform); two transforms clicked with Shift connect them;
// a transform clicked opens its editor tab (Design.OnModelSelected). Changes go to the job definition service's
// diagramming API through the proxy (integration/diagramming/...).
const NODE_W = 150, NODE_H = 44, SVG_NS = 'http://www.w3.org/2000/svg';
let state = null;

function post(method, body) {
    const headers = { 'Content-Type': 'application/json' };
    const token = window.Pelrobex && window.Pelrobex.AntiForgery ? window.Pelrobex.AntiForgery.getToken() : null;
    if (token) headers['X-XSRF-TOKEN'] = token;
    return fetch('integration/diagramming/' + method, {
        method: 'POST', credentials: 'same-origin', headers, body: JSON.stringify(body)
    }).then(r => r.ok ? r.json().then(camel) : Promise.reject(new Error(r.status + ' ' + r.statusText)));
}

// The service may answer in PascalCase; the diagram reads camelCase names.
function camel(value) {
    if (Array.isArray(value)) return value.map(camel);
    if (value === null || typeof value !== 'object') return value;
    return Object.fromEntries(Object.entries(value).map(([k, v]) => [k.charAt(0).toLowerCase() + k.slice(1), camel(v)]));
}

// Flattens the transform tree (entryTfms with their children) into nodes and parent-to-child links.
function flatten(model) {
    const nodes = [], links = [], seen = new Map();
    const visit = (t, parent) => {
        if (!seen.has(t.hashCode)) {
            seen.set(t.hashCode, t);
            nodes.push(t);
        }
        if (parent) links.push({ from: parent.hashCode, to: t.hashCode });
        (t.children || []).forEach(c => visit(c, t));
    };
    ((model && model.entryTfms) || []).forEach(t => visit(t, null));
    return { nodes, links };
}

function el(name, attrs, parent) {
    const e = document.createElementNS(SVG_NS, name);
    Object.entries(attrs || {}).forEach(([k, v]) => e.setAttribute(k, v));
    if (parent) parent.appendChild(e);
    return e;
}

function drawPalette() {
    const host = document.getElementById('diagram-palette');
    if (!host) return;
    host.innerHTML = '';
    const palettes = (state.diagram.paletteModel && state.diagram.paletteModel.palettes) || [];
    palettes.forEach(p => {
        const group = document.createElement('div');
        group.className = 'palette-group';
        const title = document.createElement('div');
        title.className = 'palette-title';
        title.textContent = p.description || p.id;
        group.appendChild(title);
        (p.nodes || []).forEach(n => {
            const item = document.createElement('div');
            item.className = 'palette-item';
            item.textContent = n.description || n.id;
            item.title = n.formattedType || '';
            item.dataset.type = n.transformType;
            item.addEventListener('click', () => addFromPalette(n));
            group.appendChild(item);
        });
        host.appendChild(group);
    });
}

function drawDiagram() {
    const host = document.getElementById('diagram-canvas');
    if (!host) return;
    host.innerHTML = '';
    const { nodes, links } = flatten(state.diagram.model);
    const width = Math.max(600, ...nodes.map(n => (n.x || 0) + NODE_W + 40));
    const height = Math.max(400, ...nodes.map(n => (n.y || 0) + NODE_H + 40));
    const svg = el('svg', { width, height, class: 'diagram-svg' }, host);
    const byHash = new Map(nodes.map(n => [n.hashCode, n]));
    links.forEach(l => {
        const a = byHash.get(l.from), b = byHash.get(l.to);
        el('line', {
            x1: (a.x || 0) + NODE_W, y1: (a.y || 0) + NODE_H / 2, x2: b.x || 0, y2: (b.y || 0) + NODE_H / 2,
            class: 'diagram-link', 'data-from': l.from, 'data-to': l.to, stroke: '#555'
        }, svg);
    });
    nodes.forEach(n => {
        const g = el('g', {
            class: 'diagram-node' + (state.selected === n.hashCode ? ' diagram-node--selected' : ''),
            transform: `translate(${n.x || 0},${n.y || 0})`, 'data-hash': n.hashCode
        }, svg);
        el('rect', { width: NODE_W, height: NODE_H, rx: 6, fill: '#eef', stroke: '#336' }, g);
        const text = el('text', { x: 8, y: 26 }, g);
        text.textContent = n.transformId;
        g.addEventListener('click', e => onNodeClick(n, e.shiftKey));
    });
}

function redraw() {
    drawPalette();
    drawDiagram();
}

function siblingCount(hash) {
    const { links } = flatten(state.diagram.model);
    const parents = links.filter(l => l.to === hash).map(l => l.from);
    return links.filter(l => parents.includes(l.from)).length;
}

async function onNodeClick(node, connect) {
    if (connect && state.selected && state.selected !== node.hashCode) {
        const response = await post('connectnode', { nodeHashOne: state.selected, nodeHashTwo: node.hashCode });
        if (response && response.isOK) {
            const parent = findNode(state.selected);
            if (parent) (parent.children = parent.children || []).push(node);
            state.diagram.model.entryTfms = state.diagram.model.entryTfms.filter(t => t.hashCode !== node.hashCode);
        }
        redraw();
        return;
    }
    state.selected = node.hashCode;
    redraw();
    await state.page.invokeMethodAsync('OnModelSelected', node.hashCode, node.transformId, node.transformType,
        node.subType || 0, siblingCount(node.hashCode), window.innerHeight);
}

function findNode(hash) {
    return flatten(state.diagram.model).nodes.find(n => n.hashCode === hash);
}

async function addFromPalette(paletteNode) {
    const model = state.diagram.model = state.diagram.model || { entryTfms: [], annotations: [] };
    model.entryTfms = model.entryTfms || [];
    const parent = state.selected ? findNode(state.selected) : null;
    const count = flatten(model).nodes.length;
    const x = parent ? (parent.x || 0) + NODE_W + 60 : 20, y = 20 + count * (NODE_H + 20);
    const request = {
        parentNodeHash: parent ? parent.hashCode : null, transformType: paletteNode.transformType,
        subType: paletteNode.subType || 0, connectorAssembly: paletteNode.assembly || null, x, y
    };
    let details;
    if (parent) {
        const hash = await post('generatenodehash', {});
        details = await post('addnode', Object.assign({ nodeHash: hash.nodeHash }, request));
    } else {
        details = await post('addentrynode', request);
    }
    if (!details || !details.isOK) return;
    const transform = {
        hashCode: details.transformHash, transformId: details.transformId, transformType: paletteNode.transformType,
        subType: paletteNode.subType || 0, comment: details.comment, x, y, children: []
    };
    if (parent) (parent.children = parent.children || []).push(transform); else model.entryTfms.push(transform);
    redraw();
}

export function createSetDiagrammer(pageReference, json) {
    state = { page: pageReference, diagram: JSON.parse(json) || {}, selected: null };
    redraw();
}

export function resetDiagrammer(pageReference, json) {
    createSetDiagrammer(pageReference, json);
}

export function unloadDiagrammer() {
    ['diagram-palette', 'diagram-canvas'].forEach(id => {
        const host = document.getElementById(id);
        if (host) host.innerHTML = '';
    });
    state = null;
}
