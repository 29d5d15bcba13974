#!/usr/bin/env python3
"""Writes the game's data bundles (data/data/<bundle>/, a bundle is a folder) from the readable tables
under data/source/<bundle>/, in the layout that LoadAllDataScript reads through Myutility.ReadAttribute
(little-endian; a string is an Int32 byte length and its UTF-8 bytes):
  DataIndex   Int32 count, then count index-file names
  TableIndex  Int32 count, then count (Int32 main code, table-file name)
  <table>     Int32 row count, Int32 attribute count, one type letter a attribute (b w i u s), then the rows
A source table is a tab-separated file: '# main N' (the table's main code), a line of type letters,
then a row a line. A code may be written as letters and digits ("PK1137"), as Myutility writes it.
The note bundle (notedata_new) holds an Index of Int32 count and note-set names, and the sets (see notes()).
Run: python3 data/make_data.py"""
import os, re, struct

HERE = os.path.dirname(os.path.abspath(__file__))

def string(s):
    b = s.encode('utf-8')
    return struct.pack('<i', len(b)) + b

def code(v):
    m = re.fullmatch(r'([A-P])([A-P])(\d{3,})', v)
    if not m:
        return int(v)
    main = (ord(m.group(1)) - 65) * 16 + (ord(m.group(2)) - 65)
    return main * 100000 + int(m.group(3)) * 10

def value(letter, v):
    if letter == 'b': return struct.pack('<B', int(v))
    if letter == 'w': return struct.pack('<h', int(v))
    if letter in 'ic': return struct.pack('<i', code(v))
    if letter == 'u': return struct.pack('<I', int(v))
    return string(v.replace('\\n', '\n'))

def table(path):
    lines = [l.rstrip('\n') for l in open(path, encoding='utf-8') if l.strip()]
    main = int(lines[0].split()[2])
    letters = lines[1].split('\t')
    rows = [l.split('\t') for l in lines[2:]]
    out = struct.pack('<ii', len(rows), len(letters)) + bytes(ord(c) for c in letters)
    for r in rows:
        out += b''.join(value(c, v) for c, v in zip(letters, r))
    return main, out

def notes(src, dst, sets):
    # A note set: a section a line (its code, its delay in ms, then its 16 notes, each "kind,position,twin position,count,
    # delay ms,speed %"); the Index lists the sets in order (the 7th is the swing notes').
    index = struct.pack('<i', len(sets))
    for f in sets:
        rows = [l.rstrip('\n').split('\t') for l in open(os.path.join(src, f), encoding='utf-8') if l.strip() and not l.startswith('#')]
        out = struct.pack('<i', len(rows))
        for r in rows:
            out += struct.pack('<ii', code(r[0]), int(r[1]))
            for n in r[2:18]:
                out += struct.pack('<BBBBhh', *[int(x) for x in n.split(',')])
        open(os.path.join(dst, f[:-4]), 'wb').write(out)
        index += string(f[:-4] + '.bytes')
    open(os.path.join(dst, 'Index'), 'wb').write(index)

def bundle(name):
    src, dst = os.path.join(HERE, 'source', name), os.path.join(HERE, 'data', name)
    os.makedirs(dst, exist_ok=True)
    tables = sorted(f for f in os.listdir(src) if f.endswith('.tsv'))
    if name.startswith('notedata'):
        notes(src, dst, tables)
        return
    index = struct.pack('<i', len(tables))
    for f in tables:
        main, data = table(os.path.join(src, f))
        open(os.path.join(dst, f[:-4]), 'wb').write(data)
        index += struct.pack('<i', main) + string(f[:-4] + '.bytes')
    open(os.path.join(dst, 'TableIndex'), 'wb').write(index)
    open(os.path.join(dst, 'DataIndex'), 'wb').write(struct.pack('<i', 1) + string('TableIndex.bytes'))

for b in sorted(os.listdir(os.path.join(HERE, 'source'))):
    if os.path.isdir(os.path.join(HERE, 'source', b)):   # a bundle is a folder (README.md is the tables' notes)
        bundle(b)
