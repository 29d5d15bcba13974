#!/usr/bin/env python3
"""Writes the fishing stage's step map, data/Resources/M-Minimap/M-001-002.png (StageInfo.StepMapTex), which the game reads
by GetPixel, not as art. StageInfo and FishingSceneController put the sea (the stage's Coordinate/Plane: 400 by 400 from
(-200, -200), player/Scenes.cs) on the pixels 64..192 of both axes; Unity's GetPixel counts y from the bottom row.
  red    the step: FishingSceneController.GetStepIndex reads 4 - (int)((red - 1) * 0.02), so 225, 175, 125, 75, 25 are
         the steps 1..5; they are squares about the sea's middle (the start), the fifth step there and each step out one
         lower (12.8 pixels, 40 of the sea, wide), the first along the shore
  blue   the water (FishingSceneController.IsFishing: over 50): 255 on the sea, 0 around it
An 8-bit RGB image, each row filtered 'Up' (the rows repeat). Run: python3 data/make_step_map.py"""
import os, struct, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
SIZE = 256
STEP_RED = [225, 175, 125, 75, 25]

def pixel(x, y):
    d = max(abs(x + 0.5 - 128), abs(y + 0.5 - 128))
    step = 4 - min(4, int(d / 12.8))
    water = 64 <= x <= 192 and 64 <= y <= 192
    return bytes([STEP_RED[step], 0, 255 if water else 0])

def chunk(kind, data):
    return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))

def main():
    rows = [b''.join(pixel(x, SIZE - 1 - r) for x in range(SIZE)) for r in range(SIZE)]
    raw = b'\0' + rows[0] + b''.join(b'\2' + bytes((a - b) & 255 for a, b in zip(rows[r], rows[r - 1])) for r in range(1, SIZE))
    png = b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', SIZE, SIZE, 8, 2, 0, 0, 0))
    png += chunk(b'IDAT', zlib.compress(raw, 9)) + chunk(b'IEND', b'')
    with open(os.path.join(HERE, 'Resources', 'M-Minimap', 'M-001-002.png'), 'wb') as f:
        f.write(png)

main()
