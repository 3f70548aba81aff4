/*
 * Stand-in for the native LiveCollada dll, which can't be had here. It holds only the functions
 * that the LiveSyncNET wrappers call, and launches no application. Built with gcc into
 * libLiveCollada.so by LiveCollada.targets.
 */
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

/* LorderoVersion.SizeOfLorderoVersion is this struct's size; major stays at offset 0. */
typedef struct LorderoVersion {
	int major;
	int minor;
	int revision;
	int build;
} LorderoVersion;

/* LiveSyncGeometry.SizeOfLiveSyncGeometry is this struct's size; numberOfVertices stays at offset 0. */
typedef struct LiveSyncGeometry {
	uint64_t numberOfVertices;
	uint64_t numberOfIndices;
	uint64_t numberOfUVSets;
	float *points;   /* xyz per vertex */
	uint32_t *indices;
	float **uvs;     /* per set: uv per vertex */
} LiveSyncGeometry;

LorderoVersion *LorderoVersion_new(LorderoVersion *mem, int major, int minor, int revision, int build) {
	mem->major = major;
	mem->minor = minor;
	mem->revision = revision;
	mem->build = build;
	return mem;
}

bool LorderoVersion_isEmpty(const LorderoVersion *version) {
	return version->major == 0 && version->minor == 0 && version->revision == 0 && version->build == 0;
}

/* The application that the real dll starts is not here, so nothing is launched and timeout goes unused. */
bool LorderoVersion_start(const LorderoVersion *version, const char *filePath, int timeout) {
	struct stat st;
	(void)timeout;
	if (LorderoVersion_isEmpty(version)) {
		return false;
	}
	if (filePath != NULL && filePath[0] != '\0') {
		return stat(filePath, &st) == 0 && S_ISREG(st.st_mode);
	}
	return true;
}

LiveSyncGeometry *LiveSyncGeometry_new(LiveSyncGeometry *mem, uint64_t nPoints, uint64_t nIndices, uint64_t nUVSet) {
	mem->numberOfVertices = nPoints;
	mem->numberOfIndices = nIndices;
	mem->numberOfUVSets = nUVSet;
	mem->points = calloc(nPoints * 3, sizeof(float));
	mem->indices = calloc(nIndices, sizeof(uint32_t));
	mem->uvs = calloc(nUVSet, sizeof(float *));
	for (uint64_t s = 0; s < nUVSet; s++) {
		mem->uvs[s] = calloc(nPoints * 2, sizeof(float));
	}
	return mem;
}

void LiveSyncGeometry_release(LiveSyncGeometry *geometry) {
	for (uint64_t s = 0; s < geometry->numberOfUVSets; s++) {
		free(geometry->uvs[s]);
	}
	free(geometry->uvs);
	free(geometry->indices);
	free(geometry->points);
}

void LiveSyncGeometry_clear(LiveSyncGeometry *geometry) {
	LiveSyncGeometry_release(geometry);
	memset(geometry, 0, sizeof(*geometry));
}

/* matrix: 16 floats, row-major 4x4 applied to (x, y, z, 1); NULL leaves the points as they are. */
bool LiveSyncGeometry_merge(LiveSyncGeometry *dst, const LiveSyncGeometry *src, uint64_t *pointOfs, uint64_t *indicesOfs,
		const float *matrix, bool flipFaces, bool flipV) {
	uint64_t po = *pointOfs, io = *indicesOfs;
	if (po > dst->numberOfVertices || src->numberOfVertices > dst->numberOfVertices - po ||
		io > dst->numberOfIndices || src->numberOfIndices > dst->numberOfIndices - io) {
		return false;
	}
	for (uint64_t i = 0; i < src->numberOfVertices; i++) {
		const float *p = src->points + i * 3;
		float *q = dst->points + (po + i) * 3;
		for (int r = 0; r < 3; r++) {
			q[r] = matrix == NULL ? p[r] : matrix[r * 4] * p[0] + matrix[r * 4 + 1] * p[1] + matrix[r * 4 + 2] * p[2] + matrix[r * 4 + 3];
		}
	}
	for (uint64_t k = 0; k < src->numberOfIndices; k++) {
		/* With flipFaces, each whole triangle a b c is written as c b a. */
		uint64_t from = k;
		if (flipFaces && k - k % 3 + 2 < src->numberOfIndices) {
			from = k - k % 3 + (2 - k % 3);
		}
		dst->indices[io + k] = (uint32_t)(src->indices[from] + po);
	}
	uint64_t sets = src->numberOfUVSets < dst->numberOfUVSets ? src->numberOfUVSets : dst->numberOfUVSets;
	for (uint64_t s = 0; s < sets; s++) {
		for (uint64_t i = 0; i < src->numberOfVertices; i++) {
			dst->uvs[s][(po + i) * 2] = src->uvs[s][i * 2];
			dst->uvs[s][(po + i) * 2 + 1] = flipV ? 1.0f - src->uvs[s][i * 2 + 1] : src->uvs[s][i * 2 + 1];
		}
	}
	*pointOfs = po + src->numberOfVertices;
	*indicesOfs = io + src->numberOfIndices;
	return true;
}

/* The stand-in makes no native settings, so there is nothing to free. */
void Settings_release(void *settings) {
	(void)settings;
}
